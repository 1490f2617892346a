/// <summary>
/// The four screen edges something can be anchored to.
/// </summary>
public enum AnchorSide {
	ScreenLeft,
	ScreenRight,
	ScreenTop,
	ScreenBottom
}
