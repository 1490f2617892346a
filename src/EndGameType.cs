/// <summary>
/// Sent over the network as a number: around the world's last turn sends 3 for
/// FinishedAroundTheWorld.
/// </summary>
public enum EndGameType {
	NormalWin,
	Quit,
	OutOfBalls,
	FinishedAroundTheWorld,
	FinishedHotspots,
	FinishedShootout,
	GameClockExpired,
	ConnectionLost,
	OpponentQuit,
	Reset
}
