/// <summary>
/// How CameraUtilities eases a zoom.
/// </summary>
public enum InterpolationFunction {
	Lerp,
	Hermite
}
