/// <summary>
/// Axis values for anchoring; only X is defined.
/// </summary>
public enum AnchorAxis {
	X
}
