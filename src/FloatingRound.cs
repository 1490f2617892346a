/*
 * Screen element that can be hidden at once or faded out, with a lazily found instance kept in
 * step by OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections;

public class FloatingRound : UIScreen
{
	public CCText text;
	private Player shootingPlayer;

	private static FloatingRound s_Instance = null;
	public static FloatingRound i
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(FloatingRound)) as FloatingRound;
				if (s_Instance == null) Debug.Log("Error: There needs to be exactly one FloatingRound in the scene.");
			}
			return s_Instance;
		}
	}

	void OnDisable()
	{
		s_Instance = null;
	}

	void OnEnable()
	{
		s_Instance = this;
    }

	/// <summary>
	/// Declared with new, so calls through a UIScreen reference reach the base Hide instead.
	/// </summary>
	public new void Hide(bool immediately)
	{
		if (immediately)
			base.Hide();
		else
			StartCoroutine(HideHelper());
	}

	IEnumerator HideHelper()
	{
		FadeOut.FadeOutChildren(transform, 0.4f, 0.0f);
		// Waits 0.38 s, just under the 0.4 s fade, before the base hide.
		yield return new WaitForSeconds(0.38f);
		base.Hide();
	}
}
