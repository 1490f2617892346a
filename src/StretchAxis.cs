/// <summary>
/// Axis values for stretching; only X is defined.
/// </summary>
public enum StretchAxis {
	X
}
