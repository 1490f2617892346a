/// <summary>
/// Bot compares by order: Easy is the lowest.
/// </summary>
public enum GameDifficulty {
	Easy,
	Medium,
	Hard
}
