/*
 * Plays the startup logo, then loads the Hangar scene. The battery drops in with a sound while a
 * 4-second timer runs, any input cuts the wait short, and a 1.5-second fade to black comes before
 * the level load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BAGLogoManager : MonoBehaviour {
	
	public Transform batteryTransform;
	public AudioClip logoClip;
	private bool animating = false;
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{

	}
	
	void playerAuthenticated()
	{
	}
	
	void playerFailedToAuthenticate(string err)
	{
	}
	
	IEnumerator Start ()
	{
		StartCoroutine(AnimateLogoIn());
		
		// AnimateHelper sets animating before its first yield. It has to start before the loop
		// below, or the loop would exit at once.
		StartCoroutine(AnimateHelper());
		
		while(animating && !Inputx.InputDown())
		{
			yield return null;
		}
		
		if(SingletonScript<RewardScreen>.i.Visible)
		{
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(.5f);
		
		yield return SingletonScript<Fader>.i.FadeToBlack(1.5f);
		
		Application.LoadLevel("Hangar");
	}
	
	IEnumerator AnimateLogoIn()
	{
		//Hide the battery
		batteryTransform.GetComponent<Renderer>().enabled = false;
		
		yield return new WaitForSeconds(0.95f);
		
		SingletonScript<AudioManager>.i.PlayClip(logoClip, 1f, 1f);
		
		yield return new WaitForSeconds(.45f);

		batteryTransform.GetComponent<Renderer>().enabled = true;
		
		float length = 0.25f;
		float timer = 0;
		Vector3 restPosition = batteryTransform.localPosition;
		Vector3 loweredPos = restPosition + Vector3.up * -.05f;
		while(timer < length)
		{
			batteryTransform.localPosition = Vector3x.Berp (loweredPos, restPosition, timer / length);
			// Dividing by timeScale keeps the 0.25-second slide close to real-time length when
			// time is scaled.
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		
		batteryTransform.localPosition = restPosition;
	}
	
	IEnumerator AnimateHelper()
	{
		float timer = 0;
		float length = 4;
		animating = true;
		while(timer < length)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		animating = false;
	}
}
