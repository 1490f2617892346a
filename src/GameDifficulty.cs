/// <summary>
/// Bot reads the number: Easy is 0.
/// </summary>
public enum GameDifficulty {
	Easy,
	Medium,
	Hard
}
