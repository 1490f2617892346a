/// <summary>
/// The numbers index Joystick2's ring pieces.
/// </summary>
public enum SwipeDirection {
	Left,
	Right,
	Up,
	Down
}
