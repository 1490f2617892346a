/*
 * Runs a versus intro screen. Both coroutines start together, and the "Game" scene loads either
 * when the three-second camera pan ends or on the first input.
 */
using UnityEngine;
using System.Collections;

public class VSManager : MonoBehaviour
{
	public Transform[] cameraTransforms;
	
	void Start ()
	{
		SingletonScript<GameCamera>.i.SetFOV(45f);
		
		// Pan Camera Out
		StartCoroutine(PanCameraHelper());
		// Polls input once per frame from the first frame, so a press skips the rest of the pan.
		StartCoroutine(InputHelper());
	}
	
	IEnumerator PanCameraHelper ()
	{
		SingletonScript<Fader>.i.Show();
		
		CameraUtilities.PanCamera(cameraTransforms[0], cameraTransforms[1], 3f, false, Vector3InterpolationFunction.Lerp);
		yield return new WaitForSeconds(3f);
		
		Application.LoadLevel("Game");
	}
	
	IEnumerator InputHelper ()
	{
		while(true)
		{
			if(Inputx.InputDown() || Input.anyKeyDown)
			{
				Application.LoadLevel ("Game");
			}
			yield return null;
		}
	}
	
	public static void ShowScene ()
	{
	}
}
