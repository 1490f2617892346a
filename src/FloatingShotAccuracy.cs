/*
 * Pops in a text showing how accurate a shot was, keeps it for three seconds, then hides it; each
 * ShowText restarts that timer. OnEnable and OnDisable keep the static instance pointing at the
 * enabled object.
 */
using UnityEngine;
using System.Collections;

public class FloatingShotAccuracy : UIScreen {
	
	public CCText text;
	private Player shootingPlayer;

	#region Instance

	static FloatingShotAccuracy s_Instance = null;
	
	public static FloatingShotAccuracy i {
		get {
			if( s_Instance == null )
			{
				// Fallback when i is read before OnEnable has run or after OnDisable cleared it;
				// if none is found the error is logged and null is returned.
				s_Instance = FindObjectOfType<FloatingShotAccuracy>();
				if( s_Instance == null )
					Debug.Log( "Error: There needs to be exactly one FloatingShotAccuracy in the scene." );
			}
			return s_Instance;
		}
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	void OnEnable() {
		s_Instance = this;
	}
	
	#endregion
	
	public void Hide(bool immediately) {
		if (immediately)
			base.Hide();
		else
			StartCoroutine("HideHelper");
	}

	IEnumerator HideHelper() {
		// StartCoroutine runs this line at once, so the non-immediate Hide hides just as fast as
		// the immediate one.
		base.Hide();
		yield return null;
	}
	
	public void ShowText(string saying) {
		text.Text = saying;
		base.Show();
		BerpIn.BerpInTransform(text.transform, 0.4f, 0.02f);
		StopCoroutine("HideHelper");
		StopCoroutine("ShowHelper");
		StartCoroutine("ShowHelper");
	}

	IEnumerator ShowHelper() {

		yield return new WaitForSeconds(3f);
		Hide(false);
	}
}
