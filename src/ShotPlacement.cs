/// <summary>
/// Where a shooter stands: in the half of the court toward their target basket, or behind it.
/// </summary>
public enum ShotPlacement {
	Frontcourt,
	Backcourt
}
