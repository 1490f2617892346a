/// <summary>
/// Regular is a ball's value before its first shot.
/// </summary>
public enum ShotType {
	Regular,
	Jump,
	Dunk,
	Machine
}
