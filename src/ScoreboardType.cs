/// <summary>
/// The numbers index the scoreboard's tabs.
/// </summary>
public enum ScoreboardType {
	Local,
	Friends
}
