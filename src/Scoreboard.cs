using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// A script that manages the Scoreboard shown on the main menu.
/// It also uses PlayGameServices to check login with Google Play.
/// </summary>
public class Scoreboard : UIScreen
{
	/// <summary>
	/// Which tab is drawn. Its int value is also used to index tabTransforms, so it must stay
	/// between 0 and 2.
	/// </summary>
	private ScoreboardType currentScoreboard;
	/// <summary>
	/// Friends pages are 1-based. Show resets this to 1.
	/// </summary>
	private int currentPageNum = 1;
	/// <summary>
	/// Derived as CeilToInt(scorer count / rows shown). For example, 7 scorers on 5 rows gives 2
	/// and 2 scorers gives 1.
	/// </summary>
	private int globalScorePages = 1;
	
	public CCText titleText;
	public Score[] scoreEntries;
	public Transform[] tabTransforms;
	public Transform pagesTransform;
	public Material mainFontMat;
	public CCFont mainFont;
	public Material altFontMat;
	public CCFont altFont;
	public Renderer loadingRenderer;
	public Renderer offlineRenderer;
	public UIButton signInButton;
	public UIButton showNativeLeaderboard;
	public UIButton leftArrowButton;
	public UIButton rightArrowButton;
	public Texture2D baseTexture;
	public Material iconMaterial;
	public Color playerColor;
	public AnimationCurve slideInCurve;
	
	private static Scoreboard s_Instance = null;
	/// <summary>
	/// Singleton accessor for the Scoreboard in the scene
	/// </summary>
	public static Scoreboard i
	{
		// Found lazily in the scene. OnEnable also sets this and OnDisable clears it, so after the
		// screen is disabled the next access searches the scene again.
		get {

			if ( s_Instance == null )
			{
				s_Instance = FindObjectOfType(typeof(Scoreboard)) as Scoreboard;
				if ( s_Instance == null )
					Debug.Log ( "Error: There needs to be exactly one Scoreboard in the scene." );
			}
			
			return s_Instance;
		}
	}

	private Dictionary<string, List<LocalScore>> topLocalScorersDict;
	
	public override void Awake()
	{
		base.Awake();
		
		currentScoreboard = ScoreboardType.Local;
	}
	
	void OnEnable() {
		
		s_Instance = this;
		
		// Rebuilt on each enable, so cached local scores never outlive a disable. Show and
		// ScoreNameEdited refill it.
		topLocalScorersDict = new Dictionary<string, List<LocalScore>>();
				
		// Paired with the unsubscribe in OnDisable, so a disabled board receives no score updates.
		PlayServicesHighScoreManager.scoresUpdated += scoresUpdated;
	}
	
	void OnDisable() {
		
		s_Instance = null;
		
		PlayServicesHighScoreManager.scoresUpdated -= scoresUpdated;
	}

	/// <summary>
	/// Show this screen
	/// </summary>
	public override void Show()
	{
		// base.Show must come before SetType below, because SetType does nothing while the screen
		// is not Visible.
		base.Show();
		
		UIManager.i.showDialogSliding.Play();
		
		currentPageNum = 1;
		
		StartCoroutine( SlideInTransform(transform, 0.75f, Vector3.up*4f) );
		
		RotateIn.RotateInTransform(transform, 0.45f, new Vector3(0f, 0f, 5f));
		
		Utilityx.SetColor(tabTransforms[0], Color.gray);
		Utilityx.SetColor(tabTransforms[1], Color.grey);
		Utilityx.SetColor(tabTransforms[2], Color.grey);
		
		int defaultTab = 0;
		Utilityx.SetColor(tabTransforms[defaultTab], Color.white);
		
		Leaderboard leaderboard = LeaderboardManager.i.GetLeaderboard("HOTSPOTS_SCORE");
		
		//Query the play services high score manager for this leaderboard
		PlayServicesHighScoreManager.i.UpdateScores(new string[]{ leaderboard.androidID });
		globalScorePages = Mathf.CeilToInt((float)PlayServicesHighScoreManager.i.AllScorers(leaderboard.androidID, -1).Count/scoreEntries.Length);
		
		//Set the scores
		if ( LocalHighScoreManager.i.LocalScoresDict.ContainsKey("HOTSPOTS_SCORE") ) {
			topLocalScorersDict["HOTSPOTS_SCORE"] = LocalHighScoreManager.i.LocalScoresDict["HOTSPOTS_SCORE"];
		}
		
		SetType(currentScoreboard);
		SetTabColors((int)currentScoreboard);
	}
	
	private IEnumerator SlideInTransform (Transform t, float length, Vector3 startOffset)
	{
		float timer = 0f;
		Vector3 startPosition = t.localPosition;
		Vector3 offsetPos = startPosition + startOffset;
		
		while (timer < length)
		{
			// Curve value 0 places the transform at the offset and 1 places it at its original
			// position, so the screen slides down into place.
			t.localPosition = Vector3.Lerp(offsetPos, startPosition, slideInCurve.Evaluate(timer/length));
			
			// Dividing by timeScale keeps the slide length in unscaled seconds when the game's
			// time scale is changed.
			timer += Time.deltaTime/Time.timeScale;
			
			yield return null;
		}
		// The loop stops short of rest, and the next show would start from where it stopped.
		t.localPosition = startPosition;
	}
	
	/// <summary>
	/// Hide this screen
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		
		//Turn on/off the renderers we want
		for (int index = 0; index < scoreEntries.Length; index++)
		{
			scoreEntries[index].score.GetComponent<Renderer>().enabled = false;
			scoreEntries[index].playerName.GetComponent<Renderer>().enabled = false;

			scoreEntries[index].editableText.Editable = false;
			scoreEntries[index].icon.enabled = false;
			scoreEntries[index].iconOverlay.enabled = false;
		}
		
		Utilityx.SetVisibility(pagesTransform, false);
		
		loadingRenderer.enabled = false;
		offlineRenderer.enabled = false;
	}

	/// <summary>
	/// Set the current scoreboard type to be displayed and shows/hides the correct Google buttons
	/// </summary>
	public void SetType(ScoreboardType type)
	{
		// Hidden screens are left untouched. This includes currentScoreboard, so a tab change made
		// while hidden is not remembered.
		if (!Visible)
		{
			return;
		}
		
		if (type == ScoreboardType.Friends && PlayGameServices.isSignedIn())
		{
			showNativeLeaderboard.Show();
		}
		else
		{
			showNativeLeaderboard.Hide();
		}
		
		signInButton.Hide();
		
		currentScoreboard = type;
		
		//Turn on/off the renderers we want
		for (int ctr = 0; ctr < scoreEntries.Length; ctr++)
		{
			scoreEntries[ctr].score.GetComponent<Renderer>().enabled = false;
			scoreEntries[ctr].playerName.GetComponent<Renderer>().enabled = false;
			
			scoreEntries[ctr].editableText.Editable = false;
			scoreEntries[ctr].icon.enabled = false;
			scoreEntries[ctr].iconOverlay.enabled = false;
		}
		
		loadingRenderer.enabled = false;
		offlineRenderer.enabled = false;
		
		Utilityx.SetVisibility(pagesTransform, false);
		
		leftArrowButton.Hide();
		rightArrowButton.Hide();
		
		switch (currentScoreboard)
		{
			//Top local players
			case ScoreboardType.Local:
				string key = "HOTSPOTS_SCORE";
				
				if (topLocalScorersDict != null && topLocalScorersDict.ContainsKey( key ))
				{	
					for (int ctr = 0; ctr < scoreEntries.Length; ctr++)
					{
						// Fewer local scores than rows: the remaining rows stay hidden from the
						// clearing loop above.
						if (ctr >= (topLocalScorersDict[key]).Count)
						{
							//we have to break out of the loop most be cause to display the buttons underneath
							break;
						}
						
						LocalScore localScore = (topLocalScorersDict[key])[ctr];
						
						//if we have just set this score, replace the text with an edit text control
						if (LocalHighScoreManager.i.MostRecentScore != null && localScore.score == LocalHighScoreManager.i.MostRecentScore.score)
						{
							//set the custom font
							scoreEntries[ctr].playerName.GetComponent<Renderer>().material = altFontMat;
							scoreEntries[ctr].playerName.GetComponent<CCText>().Font = altFont;
							
							scoreEntries[ctr].score.GetComponent<Renderer>().material = altFontMat;
							
							scoreEntries[ctr].editableText.Editable = true;
						}
						else
						{
							//set the main small font
							scoreEntries[ctr].playerName.GetComponent<Renderer>().material = mainFontMat;
							scoreEntries[ctr].playerName.GetComponent<CCText>().Font = mainFont;
							
							scoreEntries[ctr].score.GetComponent<Renderer>().material = mainFontMat;
							scoreEntries[ctr].editableText.Editable = false;
						}
						
						scoreEntries[ctr].score.GetComponent<Renderer>().enabled = true;
						scoreEntries[ctr].playerName.GetComponent<Renderer>().enabled = true;
						
						scoreEntries[ctr].icon.enabled = true;
						scoreEntries[ctr].iconOverlay.enabled = true;
						
						// Local names are cut to 9 characters, Google Play names to 12.
						scoreEntries[ctr].playerName.Text = Utilityx.Truncate(localScore.name, 9);
						scoreEntries[ctr].score.Text = localScore.score.ToString("n0");
					}
				}
				break;

			//Top google play game services users
			case ScoreboardType.Friends:
				// The page indicator appears only when there is more than one page, even when the
				// player is signed out.
				if (globalScorePages > 1) {
					Utilityx.SetVisibility(pagesTransform, true);
				}
				else {
					Utilityx.SetVisibility(pagesTransform, false);
				}
				
				if (!PlayGameServices.isSignedIn())
				{
					signInButton.Show();
				}
				else
				{
					if (globalScorePages > 1) {
						leftArrowButton.Show();
						rightArrowButton.Show();
					}
					else {
						leftArrowButton.Hide();
						rightArrowButton.Hide();
					}

					Leaderboard googleLeaderboard = LeaderboardManager.i.GetLeaderboard("HOTSPOTS_SCORE");
					
					List<GPGScore> scorers = PlayServicesHighScoreManager.i.AllScorers(googleLeaderboard.androidID, -1);
	
					for (int ctr = 0; ctr < scoreEntries.Length; ctr++)
					{
						// Rows are taken from the full scorer list by page, a row each. For example,
						// with five rows page 2 starts at the sixth scorer (index 5).
						int index = ( ( currentPageNum - 1) * scoreEntries.Length ) + ctr;
						
						if (scorers == null || index >= scorers.Count)
						{
							//we have to break out of the loop most be cause to display the buttons underneath
							break;
						}
						
						GPGScore gpgScore = scorers[index];
						
						scoreEntries[ctr].playerName.GetComponent<Renderer>().material = mainFontMat;
						
						scoreEntries[ctr].score.GetComponent<Renderer>().material = mainFontMat;
						
						scoreEntries[ctr].score.GetComponent<Renderer>().enabled = true;
						scoreEntries[ctr].playerName.GetComponent<Renderer>().enabled = true;
						
						scoreEntries[ctr].editableText.Editable = false;
						scoreEntries[ctr].icon.enabled = true;
						scoreEntries[ctr].iconOverlay.enabled = true;
						
						scoreEntries[ctr].playerName.Text = Utilityx.Truncate(gpgScore.displayName, 12);
						
						scoreEntries[ctr].score.Text = gpgScore.value.ToString("n0");
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// EVENT: The player has changed her UserName
	/// </summary>
	private void ScoreNameEdited(string nameEntered)
	{	
		//Update the local high score
		LocalHighScoreManager.i.UpdateScoreName(nameEntered, LocalHighScoreManager.i.MostRecentScore.score, LocalHighScoreManager.i.MostRecentScoreLeaderboard);

		string key = "HOTSPOTS_SCORE";
		if (LocalHighScoreManager.i.LocalScoresDict.ContainsKey( key ))
		{
			topLocalScorersDict[key] = LocalHighScoreManager.i.LocalScoresDict[key];
		}
	}
	
	/*** UI Events ***/
	
	private void Category1Pressed()
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		SetType(ScoreboardType.Local);

		// Reads currentScoreboard rather than the pressed type, so when SetType returned early the
		// tabs keep showing the previous board.
		SetTabColors( (int)currentScoreboard);
	}
	
	private void Category2Pressed()
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		SetType(ScoreboardType.Friends);
		
		SetTabColors( (int)currentScoreboard);
	}
	
	/// <summary>
	/// Assumes exactly three tabs. tabIndex must be 0, 1 or 2.
	/// </summary>
	private void SetTabColors(int tabIndex)
	{
		Utilityx.SetColor(tabTransforms[0], Color.gray);
		Utilityx.SetColor(tabTransforms[1], Color.grey);
		Utilityx.SetColor(tabTransforms[2], Color.grey);
		
		Utilityx.SetColor(tabTransforms[tabIndex], Color.white);

		BerpIn.BerpInTransform(tabTransforms[tabIndex], 0.3f, 1.12f);

		
		// The button's own state colours are overwritten too, so its press highlight does not
		// restore the old tint.
		for (int index = 0; index < 3; index++)
		{
			tabTransforms[index].gameObject.GetComponent<UIButton>().colors[0] = (index == tabIndex) ? Color.white : Color.grey;
			tabTransforms[index].gameObject.GetComponent<UIButton>().colors[1] = (index == tabIndex) ? Color.white : Color.grey;
		}
	}
	
	private void FacebookLoginPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		//Try to login
		if (!PlayGameServices.isSignedIn())
		{
			Debug.Log ("authing");
			// Only starts sign-in. The Friends view refreshes when scoresUpdated fires.
			PlayGameServices.authenticate();
		}
	}

	/// <summary>
	/// EVENT: Next page of Google Play Leaderboard pressed
	/// </summary>
	private void NextPagePressed()
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		currentPageNum = Mathfx.RepeatRange(currentPageNum+1, 1, globalScorePages);
		// Redraws the rows for the new page.
		SetType(currentScoreboard);
	}

	/// <summary>
	/// EVENT: Previous page of Google Play Leaderboard pressed
	/// </summary>
	private void PreviousPagePressed()
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		currentPageNum = Mathfx.RepeatRange(currentPageNum-1, 1, globalScorePages);
		// Redraws the rows for the new page.
		SetType(currentScoreboard);
	}
	
	private void scoresUpdated() {
		
		Debug.Log ("scores updated");
					
		StartCoroutine( UpdateScoresHelper() );
	}
	
	private IEnumerator UpdateScoresHelper() {
		// Defers the work out of the event callback before reading the scorer list.
		yield return new WaitForSeconds(0.01f);
		
		
		Leaderboard leaderboard = LeaderboardManager.i.GetLeaderboard("HOTSPOTS_SCORE");
		
		globalScorePages = Mathf.CeilToInt((float)PlayServicesHighScoreManager.i.AllScorers(leaderboard.androidID, -1).Count/scoreEntries.Length);
		
		// The page count is always refreshed, but rows are only redrawn while the Friends board is
		// showing.
		if (Visible && currentScoreboard == ScoreboardType.Friends) {
			//Set the scores
			SetType(ScoreboardType.Friends);
		}
	}
	
	void OnDestroy() {
		
		//Save that we are seeing the same scoreboard again
		PlayerPrefsx.SetInt("DefaultScoreboard", (int)currentScoreboard);
	}
}
