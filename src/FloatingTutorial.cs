/*
 * Shows tutorial text that slides in and stays up until the game starts. After that it fades out
 * and slides away. A single static instance is kept through enable and disable.
 */
using UnityEngine;

public class FloatingTutorial : UIScreen
{
	public CCText text;
	public Transform textTransform;

	#region Singleton

	static FloatingTutorial s_Instance = null;

	public static new FloatingTutorial i
	{
		get
		{
			if( s_Instance == null )
			{
				s_Instance = FindObjectOfType( typeof( FloatingTutorial ) ) as FloatingTutorial;
				if( s_Instance == null )
					Debug.Log( "Error: There needs to be exactly one FloatingTutorial in the scene." );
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
	
	public override void Show()
	{
		base.Show();
	
		SlideIn.SlideInTransform( textTransform, 1.6f, Vector3.up * 6 );
		
		// A second Show replaces the pending hide rather than adding another.
		StopCoroutine( "HideHelper" );
		StartCoroutine( "HideHelper" );
	}
	
	/// <summary>
	/// Checks GameOn once per frame, so the text stays up for however long the pre-game phase
	/// lasts.
	/// </summary>
	System.Collections.IEnumerator HideHelper()
	{
		while( !CourtManager.i.GameOn ) yield return null;
		
		// Once play begins, the text stays for another 0.6 s before it fades.
		yield return new WaitForSeconds( 0.6f );
		
		FadeOut.FadeOutChildren( transform, 0.4f, 0 );
		SlideOut.SlideOutTransform( textTransform, 1, Vector3.up * -0.8f );
		
		// Hide runs just before the 0.4 s fade finishes.
		yield return new WaitForSeconds( 0.38f );
		
		Hide();
	}
}
