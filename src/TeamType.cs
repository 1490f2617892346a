/// <summary>
/// Team numbers as CourtManager.ScoreForTeam takes them: 0 is the left team, whose score the
/// single-score modes show.
/// </summary>
public static class TeamType {
	public const int Enemy = 0;
	public const int Main = 1;
}
