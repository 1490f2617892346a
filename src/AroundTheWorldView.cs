/*
 * Moves the camera rig for a mode that steps through hotspot transforms found under the court's
 * "Hotspots" camera view. Start collects the hotspot children in hierarchy order and snaps to the
 * first one. UpdateCameraView copies the main player's "behind view" transform instead. The
 * UpdateViewHelper coroutine zooms in, widens the camera sway and turns toward the target basket's
 * rim, then restores the sway and field of view and jumps to the chosen spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AroundTheWorldView : SingletonScript<AroundTheWorldView> {

	private List<Transform> spots;
	private Transform currentSpotTransform;

	private void Start () {
		
		spots = new List<Transform>();
		
		Transform hotspotsTransform = Court.current.CameraView("Hotspots");
		foreach (Transform hotspot in hotspotsTransform) {
			spots.Add(hotspot);
		}
		
		// At least one hotspot child is required, because spots[0] throws on an empty list.
		currentSpotTransform = spots[0];
		transform.position = currentSpotTransform.position;
		transform.rotation = currentSpotTransform.rotation;
		
	}
	
	public void UpdateCameraView (int spotNum) {
		
		transform.position = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "behind view").position;
		transform.rotation = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "behind view").rotation;
	}
	
	private IEnumerator UpdateViewHelper (int spotNum) {
		
		// Zooms the field of view to 20 over 0.6 s and restarts the sway with maxAngleOffset 3 and
		// swayLength 1.
		CameraUtilities.ZoomCamera(Camera.main.fieldOfView, 20.0f, 0.6f, InterpolationFunction.Hermite);
		SingletonScript<GameCamera>.i.CameraSway.Stop();
		SingletonScript<GameCamera>.i.CameraSway.maxAngleOffset = 3.0f;
		SingletonScript<GameCamera>.i.CameraSway.swayLength = 1.0f;
		SingletonScript<GameCamera>.i.CameraSway.Begin();
		
		float timer = 0;
		float length = 1;
		
		Quaternion startRot = transform.rotation;
		// The target rotation is computed once, from the current position, before the later jump
		// to the spot.
		Quaternion lookRot = Quaternion.LookRotation(SingletonScript<PlayerManager>.i.MainPlayer.TargetBasket.RimCenterPosition() - transform.position);
		
		while (timer < length) {
			transform.rotation = Quaternion.Slerp(startRot, lookRot, Mathfx.Hermite(0, 1, (timer/length)));
			timer += Time.deltaTime;
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		// After a one-second hold, sets the sway back to offset 1 and length 2 and the field of
		// view to 45. spotNum must then be a valid index into spots.
		SingletonScript<GameCamera>.i.CameraSway.Stop();
		SingletonScript<GameCamera>.i.CameraSway.maxAngleOffset = 1.0f;
		SingletonScript<GameCamera>.i.CameraSway.swayLength = 2.0f;
		SingletonScript<GameCamera>.i.CameraSway.Begin();
		Camera.main.fieldOfView = 45.0f;
		
		currentSpotTransform = spots[spotNum];
		transform.position = currentSpotTransform.position;
		transform.rotation = currentSpotTransform.rotation;
	}
}
