/// <summary>
/// How CameraUtilities eases a pan.
/// </summary>
public enum Vector3InterpolationFunction {
	Lerp,
	Hermite,
	Berp
}
