/// <summary>
/// The menu screens the game can be in, with Main first.
/// </summary>
public enum MenuState {
	Main,
	Arcade,
	Multiplayer,
	Store,
	Scores,
	Settings,
	MoreGames,
	Hotspots,
	TeamMatch
}
