/*
 * Shows a label above one player for a given time, then fades it and hides it. Show stores the
 * player, fills both text lines, plays an entry animation, turns on the effect components and
 * restarts the hide coroutine. While the screen is visible, Update keeps the label 8 units above
 * that player. The static instance is set on enable and cleared on disable, and a scene search is
 * used when it is null.
 */
using UnityEngine;

public class FloatingPlayerName : UIScreen
{
	public CCText textLine1;
	public CCText textLine2;
	public Transform[] fadeOut;
	public MonoBehaviour[] componentEffects;

	private Player followingPlayer;

	#region Singleton

	static FloatingPlayerName s_Instance = null;

	public static new FloatingPlayerName i
	{
		get
		{
			if( s_Instance == null )
			{
				s_Instance = FindObjectOfType( typeof( FloatingPlayerName ) ) as FloatingPlayerName;
				if( s_Instance == null )
					Debug.Log( "Error: There needs to be exactly one FloatingPlayerName in the scene." );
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
	
	void Start()
	{
		// The effects start off, so they run only between Show and the end of HideHelper.
		foreach( MonoBehaviour c in componentEffects )
			c.enabled = false;
	}
	
	void Update()
	{
		if( !Visible || followingPlayer == null )
			return;
		
		transform.position = followingPlayer.transform.position + Vector3.up * 8;
	}

	public void Show( Player p, float length )
	{
		followingPlayer = p;
		
		textLine1.Text = "Player 1";
		textLine2.Text = p.playerName;
		
		BerpIn.BerpInTransform( textLine1.transform, 0.4f, 0.8f );
		
		base.Show();
		
		foreach( MonoBehaviour c in componentEffects )
			c.enabled = true;
		
		// Stopping by name first means a repeated Show restarts the timer instead of running two
		// hides.
		StopCoroutine( "HideHelper" );
		StartCoroutine( "HideHelper", length );
	}

	System.Collections.IEnumerator HideHelper( float length )
	{
		yield return new WaitForSeconds( length );
		
		foreach( Transform trans in fadeOut )
			FadeOut.FadeOutTransform( trans, 0.4f );

		// A wait of 0.38 s ends just before the 0.4 s fade does.
		yield return new WaitForSeconds( 0.38f );
		
		foreach( MonoBehaviour c in componentEffects )
			c.enabled = false;
		
		Hide();
	}
}
