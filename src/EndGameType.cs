public enum EndGameType {
	Reset,
	Quit,
	GameClockExpired,
	OutOfBalls,
	NormalWin,
	ConnectionLost,
	OpponentQuit,
	FinishedHotspots,
	FinishedShootout,
	FinishedAroundTheWorld
}
