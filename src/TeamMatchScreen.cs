/*
 * Shows the team match screen between season games. Before showing, it makes sure TeamMatchManager
 * has a next opponent that is not the player's own team. It then fills in the win-loss record, the
 * header and the player's logo, and shows the map. Play and back go to TitleManager when one is in
 * the scene, otherwise to GameManager. A static accessor caches the single instance, kept current
 * by OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamMatchScreen : UIScreen
{
	private static TeamMatchScreen s_Instance = null;
	public static TeamMatchScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(TeamMatchScreen)) as TeamMatchScreen;
				if (s_Instance == null) {
					Debug.Log ("Error: There needs to be exactly one TeamMatchScreen in the scene.");
				}
			}
		
			return s_Instance;
		}
	}
	
	void OnDisable ()
	{
		s_Instance = null;
	}
	
	void OnEnable ()
	{
		s_Instance = this;
	}


	public Renderer ourTeamRenderer;
	public CCText recordText;
	public CCText headerText;
	public TeamMatchMap teamMatchMap;
	public UIButton backButton;
	public AnimationCurve slideInCurve;

	Team ourTeam;

	List<Team> teamList;
	int currentTeam;

	/// <summary>
	/// Copies CharacterManager's teams into a new list.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		teamList = new List<Team>( SingletonScript<CharacterManager>.i.teams );
	}

	public override void Show()
	{
		// A next opponent of -1 means none is available, so the season is reset. An opponent equal
		// to the selected character's team is replaced, so the player never faces their own team.
		if( SingletonScript<TeamMatchManager>.i.NextOpponent() == -1 ) {
			Debug.Log( "next opponent is not available, resetting" );
			SingletonScript<TeamMatchManager>.i.Reset();
		} else if( SingletonScript<TeamMatchManager>.i.NextOpponent() == SingletonScript<CharacterManager>.i.TeamForCharID( SingletonScript<CharacterManager>.i.SelectedCharacterID ).id ) {
			Debug.Log( "about to play the selected team, picking new team" );
			SingletonScript<TeamMatchManager>.i.ForceNewNextOpponent();
		}
		
		base.Show();
		
		// The record shows as wins - losses, for example 3 - 1.
		recordText.Text = SingletonScript<TeamMatchManager>.i.GetWins().ToString() + " - " + SingletonScript<TeamMatchManager>.i.GetLosses().ToString();
		teamMatchMap.Show();

		Team ourTeam = SingletonScript<CharacterManager>.i.TeamForCharID( SingletonScript<CharacterManager>.i.SelectedCharacterID );
		ourTeamRenderer.material.mainTexture = ourTeam.logoTex;
		
		// Games played picks the header: 0 gives the first-match text, SeasonLength - 1 gives LAST
		// MATCH, and anything else gives NEXT MATCH. With a season of 5, having played 4 means the
		// last match is next.
		if (SingletonScript<TeamMatchManager>.i.GetWins() + SingletonScript<TeamMatchManager>.i.GetLosses() == 0)
			headerText.Text = "FIRST MATCH OF 5";
		else if (SingletonScript<TeamMatchManager>.i.GetWins() + SingletonScript<TeamMatchManager>.i.GetLosses() == TeamMatchManager.SeasonLength - 1)
			headerText.Text = "LAST MATCH";
		else
			headerText.Text = "NEXT MATCH";

		backButton.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
		
		backButton.Hide();
		// Also stops the map's zoom, so its popup does not show after the screen has gone.
		teamMatchMap.Hide();
	}

	/// <summary>
	/// Slides t from its resting position plus startOffset back to rest, eased by slideInCurve.
	/// </summary>
	private IEnumerator SlideInTransform( Transform t, float length, Vector3 startOffset ) {
	  float timer = 0.0f;

	  Vector3 startPosition = t.localPosition;
	  Vector3 offsetPos = startPosition + startOffset;

	  while( timer < length ) {
		  t.localPosition = Vector3.Lerp(offsetPos, startPosition, slideInCurve.Evaluate(timer / length));

	    // Dividing by timeScale makes the slide last length real seconds when the game is slowed
	    // or sped up. At a timeScale of 0.5, each frame adds twice its scaled time.
	    timer += Time.deltaTime / Time.timeScale;
	    yield return null;
	  }
	  // The loop stops short of rest, and the next show would start from where it stopped.
	  t.localPosition = startPosition;
	}

	void PlayTeamMatchPressed ()
	{
		// The presence of a TitleManager tells the title scene apart from a game scene.
		if (FindObjectOfType (typeof(TitleManager)) != null) {
			SingletonScript<TitleManager>.i.PlayTeamMatchPressed ();
		} else {
			// Hidden at once, as the title's HideAllScreens does, so a second tap replays nothing.
			Hide ();
			SingletonScript<GameManager>.i.Replay ();	
		}		
	}

	void BackPressed ()
	{
	  SingletonScript<UIManager>.i.backButtonCrumb.Play();

		if (FindObjectOfType (typeof(TitleManager)) != null) {
			SingletonScript<TitleManager>.i.ShowMainMenu ();
		} else {
			SingletonScript<GameManager>.i.Quit ();
		}
	}
}
