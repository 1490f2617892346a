/// <summary>
/// A multiplayer result; the default is not a win.
/// </summary>
public enum WinType {
	Loss,
	Win,
	Draw
}
