/// <summary>
/// StatsScreen steps between the two by number.
/// </summary>
public enum StatsCategory {
	CurrentGame,
	AllTime
}
