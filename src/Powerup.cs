/// <summary>
/// A timed boost: its score multiplier lasts duration seconds.
/// </summary>
[System.Serializable]
public class Powerup {
	public string Name = "Double Points";
	public float scoreMultiplier = 2f;
	public float duration = 10f;
}
