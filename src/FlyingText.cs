/*
 * Animates a pooled score or event text. OnSpawned resets it and decides whether it will fly.
 * Animate plays a sound and runs AnimateHelper, which detaches the particles, grows the
 * background, floats the text up and waits. The text then either flies to a screen corner or fades
 * in place, and scores are refreshed when points are above zero. Finally the manager despawns it.
 * OnDespawned re-parents the text and its particles so the next spawn starts in place.
 */
using UnityEngine;
using System.Collections;

public class FlyingText : MonoBehaviour
{
	public CCText text;
	public CCText text2;
	
	public Transform backgroundTransform;
	public Transform particlesTransform;
	
	public int teamNum;
	public int points;
	public bool isPowerup;

	/// <summary>
	/// The target is in screen pixels, with the origin at the bottom left, so 0.18 of the width and
	/// 0.9 of the height lands near the top left.
	/// </summary>
	private Vector2 flyTarget; //defaults to top left
	
	public Transform[] fadeTransforms;
	public Transform[] fadeToBlackTransforms;
	
	public bool shouldFly;
	public bool shouldFloatUp = true;
	public float flyTime;
	
	[HideInInspector]
	public AudioClip showClip;
	
	public AudioClip flyClip;
	
	private Color backgroundCol;
	
	public float visibleTime = 0.8f;
	public float fadeTime = 0.8f;
	
	public bool berpOut = true;
	
	void Awake()
	{
		flyTarget = new Vector2( Screen.width * 0.18f, Screen.height * 0.9f );
		
		// At quality levels 0 and 1, dunk texts lose their background permanently.
		if( gameObject.name.Contains( "FlyingText Dunk" ) && QualitySettings.GetQualityLevel() <= 1  )
			Destroy( backgroundTransform.gameObject );
	}
	
	void OnSpawned()
	{
		// Texts fly to the score corner only outside Practice and Tutorial. In those modes they
		// fade in place.
		shouldFly = SingletonScript<GameManager>.i.GameType != GameType.Practice && SingletonScript<GameManager>.i.GameType != GameType.Tutorial;
		
		
		if( backgroundTransform )
		{	
			backgroundTransform.localScale = Vector3.one*1.5f;
		}
		
		Utilityx.SetVisibility( transform, true );
		
		Utilityx.EmitRecursively( transform, true );
	}
	
	void OnDespawned()
	{		
		// AnimateHelper unparents the text and its particles, so both are put back under the
		// manager here.
		transform.parent = SingletonScript<FlyingTextManager>.i.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		
		if( particlesTransform )
		{
			particlesTransform.parent = transform;
			particlesTransform.localPosition = Vector3.zero;
			particlesTransform.localRotation = Quaternion.identity;
		}
	}
	
	public void Animate()
	{
		if( showClip != null )
		{
			GetComponent<AudioSource>().clip = showClip;
			GetComponent<AudioSource>().Play();
		}
		
		StartCoroutine( AnimateHelper() );
	}
	
	IEnumerator AnimateHelper()
	{
		if( particlesTransform != null )
		{
			// The particles are detached so they stay where the text appeared while the text
			// moves.
			particlesTransform.parent = null;
		}
		
		if( backgroundTransform )
		StartCoroutine( ScaleUpBackground( backgroundTransform, 4 ) );
		
		if( shouldFloatUp )
			yield return StartCoroutine( FloatUpHelper( 0.4f ) );
		
		
		
		yield return new WaitForSeconds( visibleTime );
		
		
		
		// The text is unparented so its float and flight happen in world space, free of any moving
		// parent.
		transform.parent = null;
		
		if( shouldFly )
		{
			GetComponent<AudioSource>().clip = flyClip;
			GetComponent<AudioSource>().Play();
			
			yield return StartCoroutine( FlyHelper() );
			
			// After a flight, the scores update only on arrival. Without a flight, they update
			// right away.
			if( points > 0 )
			{
				ScoreUI.i.UpdateScores();
			}
		}
		else
		{
			if( points > 0 )
			{
				ScoreUI.i.UpdateScores();
			}
		}
		
		// Flown texts skip the fade and are despawned as soon as they arrive.
		if( !shouldFly )
			yield return StartCoroutine( FadeOutHelper( fadeTime ) );
		
		SingletonScript<FlyingTextManager>.i.Despawn( transform );
	}
	
	IEnumerator FloatUpHelper( float length )
	{
		float timer = 0;
		
		bool shouldFadeColor = QualitySettings.GetQualityLevel() >= 2;
		
		Vector3 startPos = transform.localPosition;
		
		Color startColor = Colorx.Hex( "FFC500", 0.0f );
		Color endColor = Colorx.Hex( "FFC500", 1.0f );
		
		while( timer < length )
		{
			float alpha = (timer/length);
			
			Vector3 pos = transform.localPosition;
			// Berp eases the height up by 2.5 units over the length.
			pos.y = Mathfx.Berp( startPos.y, startPos.y + 2.5f, alpha );
			
			transform.localPosition = pos;
			
			if( shouldFadeColor )
			{
				text.GetComponent<Renderer>().material.color = Color.Lerp( Colorx.transparentWhite, Color.white, alpha );
				
				if( text2 )
				text2.GetComponent<Renderer>().material.color = Color.Lerp( startColor, endColor, alpha );
			}
				
			// Dividing by timeScale counts real seconds. At timeScale 0.5, deltaTime is halved,
			// and the division restores it.
			timer += Time.deltaTime / Time.timeScale;
				
			yield return null;
		}
	}
	
	IEnumerator FlyHelper()
	{
		float timer = 0;
		
		Vector3 startPos = transform.position;

		Camera mainCamera = GameObject.FindWithTag( "MainCamera" ).GetComponent<Camera>();
		float dist = Vector3.Distance( transform.position, mainCamera.transform.position );
		Vector3 targetPosition = mainCamera.ScreenToWorldPoint( new Vector3( flyTarget.x, flyTarget.y, dist ) );
		
		float length = flyTime;
		
		if( length == 0 )
			length = Mathf.Lerp( 0.05f, 0.6f, Mathf.InverseLerp( 0, 10, (transform.position-targetPosition).magnitude ) );
		
		while( timer < length )
		{
			// The target is recomputed each frame, so it stays pinned to the screen corner if the
			// camera moves.
			targetPosition = mainCamera.ScreenToWorldPoint( new Vector3( flyTarget.x, flyTarget.y, dist ) );
			
			transform.position = Vector3.Lerp( startPos, targetPosition, timer/length );
		
			timer += Time.deltaTime / Time.timeScale;
			
			yield return null;
		}
	}
	
	IEnumerator FadeOutHelper( float length )
	{
		if( berpOut )
			BerpOut.BerpOutTransform( text.transform, length + 0.3f, 1.4f );
		
		foreach( Transform t in fadeTransforms )
		{
			Color baseColor = t.GetComponent<Renderer>().material.color;
			// These transforms fade to zero alpha but keep their RGB values.
			FadeColor fade = FadeColor.FadeTransform( t, length, baseColor, new Color( baseColor.r, baseColor.g, baseColor.b, 0 ) );
			fade.revertColor = true;
			fade.disableRenderer = true;
		}
		
		foreach( Transform t in fadeToBlackTransforms )
		{
			// Null entries are skipped only in this list.
			if( t == null ) continue;
			
			FadeColor fade = FadeColor.FadeTransform( t, length, t.GetComponent<Renderer>().material.color, Color.black );
			fade.revertColor = true;
			fade.disableRenderer = true;
		}
		
		// The extra 0.2 s lets the fades finish before the despawn.
		yield return new WaitForSeconds( length+0.2f );
		
		
	}
	
	IEnumerator ScaleUpBackground( Transform t, float length )
	{	
		float timer = 0;
		
		while( timer < length )
		{
			// The background grows from the 1.5 set in OnSpawned to 2.2. It uses scaled time,
			// unlike the other helpers.
			t.localScale = Vector3.one * Mathfx.Berp( 1.5f, 2.2f, timer/length );
			
			timer += Time.deltaTime;
			
			yield return null;
		}
	}
}
