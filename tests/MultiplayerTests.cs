using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class MultiplayerTests
{
	// Two copies of the program, each started as the README says, meet through the relay: the handshake
	// (ready, ack, clock sync) completes, the match starts on the shared clock and both reach its end;
	// both ask for a rematch on the end screen and a second match begins. Their team-match seasons are
	// over (the last match left by Quit), so no next opponent is shown.
	[Fact]
	public void TwoCopiesPlayAShootoutToItsEndAndARematchThroughTheRelay() {
		string dir = Path.Combine(Path.GetTempPath(), "mp-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "prefs.json"), "{\"FinishedTutorial\":1,\"TeamMatchWins\":3,\"TeamMatchLosses\":2}");
		File.WriteAllText(Path.Combine(dir, "script.txt"), "20 tap 3D Menus/Main/Multiplayer Button\n21 tap Menus/Multiplayer/Shootout Button\n23 tap Menus/Multiplayer/Shootout Button\n"
			+ "110 tap GlobalManagers/UI Camera/Leveling Screen/Continue Button\n114 tap GlobalManagers/UI Camera/End Game Screen/hotspotsOnlineTransform/Hotspots Online/Rematch Button\n");
		string port = (28000 + new Random().Next(1000)).ToString();
		System.Text.StringBuilder first = new System.Text.StringBuilder(), second = new System.Text.StringBuilder();
		Process a = Copy(dir, "Ann", "1", port, first);
		System.Threading.Thread.Sleep(1000);
		Process b = Copy(dir, "Bob", "2", port, second);
		a.WaitForExit();
		b.WaitForExit();
		string firstLog = first.ToString(), secondLog = second.ToString();

		foreach (string log in new[] { firstLog, secondLog }) {
			Assert.Contains(">>>>>>>>> Received Opponent Ready!", log);
			Assert.Contains(">>>>>>>>> Handshake complete", log);
			Assert.Contains("Flurry: Game Start [GameType, GameTypeShootoutMP]", log);
			Assert.Contains("Game Over FinishedShootout", log);
			Assert.Contains(">>>>>>>>>>> Player Wants Rematch", log);
			Assert.Contains(">>>>>>>>> Other player wants rematch", log);
			Assert.Equal(2, log.Split(">>>>>>>>>>>> Match Ready").Length - 1);
		}
		Assert.True(firstLog.Contains("we're the server") != secondLog.Contains("we're the server"));
		Assert.Contains("[text] GlobalManagers/UI Camera/VS UI/Left/Name: ", firstLog);
	}

	static Process Copy(string dir, string player, string seed, string port, System.Text.StringBuilder output) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", string.Join(" ", new[] {
			Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--prefs", Path.Combine(dir, player + ".json"), "--script", Path.Combine(dir, "script.txt"),
			"--seconds", "136", "--seed", seed, "--signed-in", "--player", player, "--relay-port", port }));
		File.Copy(Path.Combine(dir, "prefs.json"), Path.Combine(dir, player + ".json"));
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		Process p = Process.Start(start);
		p.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		p.BeginOutputReadLine();
		return p;
	}
}
