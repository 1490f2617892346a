/// <summary>
/// A goal for one game: reach target in one of the main player's game stats (ShotsMade,
/// ShotsMade3Pt, Dunks, Steals, Blocks or Score).
/// </summary>
[System.Serializable]
public class Mission {
	public string description;
	public string stat;
	public int target;
}
