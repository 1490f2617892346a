using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class MultiplayerTests
{
	// Two copies of the program, each started as the README says, meet through the relay: the handshake
	// (ready, ack, clock sync) completes, the match starts on the shared clock and both reach its end;
	// Ann's basket reaches Bob, so she wins and he loses; only she gets the reward screen. Both ask for a rematch
	// on the end screen and a second match begins. Their team-match seasons are over (the last match left by
	// Quit), so no next opponent is shown.
	[Fact]
	public void TwoCopiesPlayAShootoutToItsEndAndARematchThroughTheRelay() {
		string dir = Path.Combine(Path.GetTempPath(), "mp-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "prefs.json"), "{\"FinishedTutorial\":1,\"TeamMatchWins\":3,\"TeamMatchLosses\":2}");
		string menus = "20 tap 3D Menus/Main/Multiplayer Button\n21 tap Menus/Multiplayer/Shootout Button\n23 tap Menus/Multiplayer/Shootout Button\n";
		string leveled = "110 tap GlobalManagers/UI Camera/Leveling Screen/Continue Button\n";
		string rematch = " tap GlobalManagers/UI Camera/End Game Screen/hotspotsOnlineTransform/Hotspots Online/Rematch Button\n";
		// Ann's seed makes her the client, whose rack stands on one of three spots. From the joystick's centre (280, 180)
		// she walks down the screen, then diagonally, then across, over each of them, takes her rack's ball and shoots.
		File.WriteAllText(Path.Combine(dir, "Ann.txt"), menus + "50 touch 280 120\n50.7 release\n51 touch 340 120\n51.65 release\n"
			+ "52 touch 340 180\n52.5 release\n54 press " + Game.Shoot + "\n54.8 release\n" + leveled
			+ "113 press GlobalManagers/UI Camera/Reward Screen/Scratch 2\n114 release\n116 tap GlobalManagers/UI Camera/Reward Screen/Continue Button\n128" + rematch);
		File.WriteAllText(Path.Combine(dir, "Bob.txt"), menus + leveled + "114" + rematch);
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
		Assert.Contains("[text] GlobalManagers/UI Camera/End Game Screen/headerText: You Won!", firstLog);
		Assert.Contains("[text] GlobalManagers/UI Camera/End Game Screen/headerText: You Lost", secondLog);
		foreach (string log in new[] { firstLog, secondLog }) Assert.Contains("Header/Right Score/Score Text: 2 pts", log);
		Assert.Contains("[text] GlobalManagers/UI Camera/Reward Screen/", firstLog);
		Assert.DoesNotContain("Reward Screen", secondLog);
		Assert.Contains("[text] GlobalManagers/UI Camera/VS UI/Left/Name: ", firstLog);
	}

	static Process Copy(string dir, string player, string seed, string port, System.Text.StringBuilder output) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", string.Join(" ", new[] {
			Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--prefs", Path.Combine(dir, player + ".json"), "--script", Path.Combine(dir, player + ".txt"),
			"--seconds", "156", "--seed", seed, "--signed-in", "--player", player, "--relay-port", port }));
		File.Copy(Path.Combine(dir, "prefs.json"), Path.Combine(dir, player + ".json"));
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		Process p = Process.Start(start);
		p.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		p.BeginOutputReadLine();
		return p;
	}
}
