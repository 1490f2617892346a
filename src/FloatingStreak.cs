/*
 * Shows a shot count above a player, then fades and hides it. Show sets the text and restarts one
 * hide coroutine, and Update keeps the label 8 units above the player while visible. The hide
 * waits 5 s, fades the children over 0.4 s and hides just before the fade ends.
 */
using UnityEngine;

public class FloatingStreak : UIScreen
{
	public CCText textLine1;
	public CCText textLine2;
	
	private Player followingPlayer;

	#region Singleton

	static FloatingStreak s_Instance = null;

	public static new FloatingStreak i
	{
		get
		{
			if( s_Instance == null )
			{
				s_Instance = FindObjectOfType( typeof( FloatingStreak ) ) as FloatingStreak;
				if( s_Instance == null )
					Debug.Log( "Error: There needs to be exactly one FloatingStreak in the scene." );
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
	
	#endregion
	
	void Update()
	{
		if( !Visible || followingPlayer == null )
			return;
		
		transform.position = followingPlayer.transform.position + Vector3.up * 8;
	}

	public void Show( Player p, int shots )
	{
		followingPlayer = p;
		
		textLine1.Text = shots.ToString() + " Shots";

		base.Show();
		
		// Restarting by name means a new streak resets the 5 s timer instead of adding a second
		// hide.
		StopCoroutine( "HideHelper" );
		StartCoroutine( "HideHelper" );
	}

	System.Collections.IEnumerator HideHelper()
	{
		yield return new WaitForSeconds( 5 );
		
		FadeOut.FadeOutChildren( transform, 0.4f, 0 );
		
		yield return new WaitForSeconds( 0.38f );
		
		Hide();
	}
}
