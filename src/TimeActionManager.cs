using UnityEngine;
using System.Collections;

/// <summary>
/// An object that has certain events that fire and must be acted upon by the user.
/// </summary>
public class TimeActionManager : SingletonScript<TimeActionManager>
{
	public Renderer pressRenderer;

	private int eventsFired;
	private float totalTimeOff;

	void Start()
	{
		pressRenderer.enabled = false;
	}

	public void Begin()
	{
		eventsFired = 0;
		totalTimeOff = 0;
		StartCoroutine("ActionHelper");
	}

	IEnumerator ActionHelper()
	{
		// A random delay of 0.2–0.6 s makes the cue hard to anticipate.
		yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
		eventsFired ++;
		pressRenderer.enabled = true;

		while (!Inputx.InputDown() && !Input.GetKeyDown(KeyCode.Space))
		{
			// Dividing by timeScale turns scaled time back into real time. At scale 0.5, a 0.008
			// delta counts as 0.016. timeScale must not be 0.
			totalTimeOff += Time.deltaTime / Time.timeScale;
			yield return true;
		}
		pressRenderer.enabled = false;
	}

	//returns true if the event was critically acted upon
	public bool End()
	{
		// Begin fires at most one cue. If End comes before the cue, this is 0/0 = NaN, and the
		// comparison below returns false.
		float avgTimeOff = totalTimeOff / eventsFired;
		bool criticalHit = avgTimeOff < 0.4f;
		Debug.Log("Time off: " + avgTimeOff);
		StopCoroutine("ActionHelper");
		pressRenderer.enabled = false;
		return criticalHit;
	}
}
