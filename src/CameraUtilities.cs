/*
 * Moves and zooms the main camera with coroutines run by the CameraUtilities on Camera.main, which
 * the static helpers look up on each call. A pan interpolates cameraTransform from the start
 * transform's pose, captured once, to the end pose, optionally re-read every frame, then snaps to
 * the end; a zoom does the same for Camera.main's field of view. The static panning and zooming
 * flags are shared by all instances: each run sets its flag, checks it every frame and clears it
 * on finishing, so StopPan or StopZoom, or any other run finishing, halts the active run.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Camera utilities. Simple functions to move the camera around.
/// </summary>
public class CameraUtilities : MonoBehaviour
{
	public Transform cameraTransform;
	public static bool panning = false, zooming = false;

	public static float defaultFOV = 60.0f;

	public static Coroutine PanCamera(Transform start, Transform end, float length, 
		bool updateEnds, Vector3InterpolationFunction iFunc)
	{
		return Camera.main.GetComponent<CameraUtilities>().Pan(start, end, length, 
			updateEnds, iFunc);
	}

	public static Coroutine PanCamera(Transform start, Transform end, float length, 
		bool updateEnds)
	{
		return Camera.main.GetComponent<CameraUtilities>().Pan(start, end, length, 
			updateEnds, Vector3InterpolationFunction.Lerp);
	}

	public Coroutine Pan(Transform start, Transform end, float length, bool updateEnds,
		Vector3InterpolationFunction iFunc)
	{
		return StartCoroutine(PanHelper(start, end, length, updateEnds, iFunc));
	}

	public void StopPan()
	{
		panning = false;
	}

	IEnumerator PanHelper(Transform start, Transform end, float length, bool updateEnds,
		Vector3InterpolationFunction iFunc)
	{
		float timer = 0.0f;
		panning = true;
		Vector3 startPos = start.position, endPos = end.position;
		Quaternion startRot = start.rotation, endRot = end.rotation;

		while(timer < length) {
			// Dividing by timeScale cancels game-speed scaling; at timeScale 0.5 a real 0.0167 s
			// frame reports 0.0083 s, which becomes 0.0167 s again, so length is in real seconds.
			timer += Time.deltaTime / Time.timeScale;
			// Checked after the timer moves, so a stop leaves the camera mid-pan without the final
			// snap.
			if(!panning)
				yield break;

			// Only the end pose is refreshed; the start stays where it was when the pan began, so
			// the camera can follow a moving target.
			if(updateEnds) {
				endPos = end.position;
				endRot = end.rotation;
			}

			// Linear Interpolation
			if(iFunc == Vector3InterpolationFunction.Lerp) {
				cameraTransform.position = Vector3.Lerp(startPos, endPos, timer / length);
				cameraTransform.rotation = Quaternion.Slerp(startRot, endRot, timer / length);
			// Hermite Interpolation
			} else if(iFunc == Vector3InterpolationFunction.Hermite) {
				cameraTransform.position = Vector3x.Hermite(startPos, endPos, timer / length);
				cameraTransform.rotation = 
					Quaternion.Slerp(startRot, endRot, Mathfx.Hermite(0.0f, 1.0f, timer / length));
			// Berp Interpolation
			} else if(iFunc == Vector3InterpolationFunction.Berp) {
				cameraTransform.position = Vector3x.Berp(startPos, endPos, timer / length);
				cameraTransform.rotation = 
					Quaternion.Slerp(startRot, endRot, Mathfx.Berp(0.0f, 1.0f, timer / length));
			}

			yield return null;
		}

		// Sets the exact end pose whatever fraction the last frame used.
		cameraTransform.position = endPos;
		cameraTransform.rotation = endRot;
		panning = false;
	}

	public static Coroutine ZoomCamera(float start, float end, float length,
		InterpolationFunction iFunc)
	{
		return Camera.main.GetComponent<CameraUtilities>().Zoom(start, end, length,
			iFunc);
	}

	public static Coroutine ZoomCamera(float start, float end, float length)
	{
		return Camera.main.GetComponent<CameraUtilities>().Zoom(start, end, length,
			InterpolationFunction.Lerp);
	}

	public Coroutine Zoom(float start, float end, float length, InterpolationFunction iFunc)
	{
		return StartCoroutine(ZoomHelper(start, end, length, iFunc));
	}

	public void StopZoom()
	{
		zooming = false;
	}

	IEnumerator ZoomHelper(float start, float end, float length,
		InterpolationFunction iFunc)
	{
		float timer = 0.0f;
		zooming = true;

		while(timer < length) {
			timer += Time.deltaTime / Time.timeScale;
			if(!zooming)
				yield break;

			// Linear Interpolation
			if(iFunc == InterpolationFunction.Lerp) {
				Camera.main.fieldOfView = Mathf.Lerp(start, end, timer / length);
			// Hermite Interpolation
			} else if(iFunc == InterpolationFunction.Hermite) {
				// Other InterpolationFunction values leave the field of view unchanged until it is
				// set to end.
				Camera.main.fieldOfView = Mathfx.Hermite(start, end, timer / length);
			}

			yield return null;
		}

		Camera.main.fieldOfView = end;
		zooming = false;
	}

	public static bool AtTransform(Transform a)
	{
		// Uses Camera.main, not cameraTransform; squared distance under 0.1 means within about
		// 0.32 units.
		return (Camera.main.transform.position - a.position).sqrMagnitude < 0.1f;
	}
}
