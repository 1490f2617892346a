/*
 * Pops up a head and speech bubble, types a message out one character at a time while the head
 * wobbles, and then fades both away. Talk starts the sequence and returns its Coroutine, so a
 * caller can yield on it until the head is hidden again. The rest rotation saved in Awake is the
 * base the wobble rotates from and the pose the head returns to.
 */
using UnityEngine;
using System.Collections;

public class TalkingHead : SingletonScript<TalkingHead>
{
	public Transform headTransform;
	public Transform bubbleTransform;
	public CCText text;

    Quaternion headStartRot;
	
    void Awake()
    {
        headStartRot = headTransform.localRotation;
        
		Utilityx.SetVisibility(headTransform, false);
		Utilityx.SetVisibility(bubbleTransform, false);
	}
	
	public Coroutine Talk (string message)
	{
		return StartCoroutine( TalkHelper(message) );
	}
	
	private IEnumerator TalkHelper (string message)
	{
		Utilityx.SetVisibility(headTransform, true);
		BerpIn.BerpInTransform(headTransform, 0.3f, 0.5f);
		
		FadeColor.FadeChildren(bubbleTransform, 0.8f, Colorx.transparentWhite, Color.white, 0f);
		
		yield return new WaitForSeconds(0.5f);
		
		// Started by name so that the string StopCoroutine below can end it, because that overload
		// only stops coroutines started by name.
		StartCoroutine("ShakeHeadHelper");
		
		Utilityx.SetVisibility(bubbleTransform, true);
		BerpIn.BerpInTransform(bubbleTransform, 0.3f, 0.5f);
		
		text.Text = "";
		
		yield return new WaitForSeconds(0.2f);
		
		// The loop runs up to i == message.Length so that the last step shows the whole text; a
		// 20-character message takes 21 steps, about 1.05 seconds.
		for (int i = 0; i <= message.Length; i++) {
			
			text.Text = message.Substring(0, i);
			
			yield return new WaitForSeconds(0.05f);
		}
		
		StopCoroutine("ShakeHeadHelper");
		// The shake may stop mid-swing, so the head goes back to its rest pose.
		headTransform.localRotation = headStartRot;
		
		yield return new WaitForSeconds(1.3f);
		
		text.Text = "";
		
		FadeOut.FadeOutChildren(headTransform, 0.3f, 0f);
		FadeOut.FadeOutChildren(bubbleTransform, 0.3f, 0f);
		
		yield return new WaitForSeconds(0.3f);
		
		Utilityx.SetVisibility(headTransform, false);
		Utilityx.SetVisibility(bubbleTransform, false);
	}
	
	private IEnumerator ShakeHeadHelper ()
	{
		while (true) {
			
			// Each swing goes from 0 to 3 degrees about z over 0.1 seconds and back again, so one
			// full wobble lasts about 0.2 seconds on top of headStartRot.
			float timer = 0f;
			float length = 0.1f;
			
			while (timer < length) {
				headTransform.localRotation = Quaternion.Euler(0f, 0f, Mathfx.Lerp(0f, 3f, timer/length)) * headStartRot;
                
				timer += Time.deltaTime;
				
				yield return null;
			}
			
			timer = 0f;
			
			while (timer < length) {
				headTransform.localRotation = Quaternion.Euler(0f, 0f, Mathfx.Lerp(3f, 0f, timer/length)) * headStartRot;
				
				timer += Time.deltaTime;
				
				yield return null;
			}
		}
	}
}
