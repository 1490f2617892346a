/// <summary>
/// Saved in PlayerPrefs as a number; a missing key reads 0, the team match.
/// </summary>
public enum GameType {
	Arcade,
	ArcadeOneOnOne,
	Practice,
	Tutorial,
	Hotspots,
	Challenge,
	HotspotsMP,
	ShootoutMP,
	AroundTheWorldMP,
	HorseMP,
	Hoops,
	QuickShoot
}
