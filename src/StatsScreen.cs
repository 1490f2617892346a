/*
 * Shows the main player's shot, block and steal totals, either for the current game or all-time.
 * Show picks the starting category from whether a TitleManager exists. UpdateUI reads the player's
 * numbers and, for all-time, adds the saved PlayerPrefsx totals before the six-value overload
 * formats the text. The arrow handlers switch the category, ResetPressed zeroes the saved totals,
 * and Hide goes back to the pause screen or the title depending on which manager is present. A
 * static accessor finds the single instance lazily, and OnEnable and OnDisable keep it current.
 */
using UnityEngine;

public class StatsScreen : UIScreen {

	private static StatsScreen s_Instance = null;
  /// <summary>
  /// Returns the cached instance and searches the scene only when the cache is null; if nothing is
  /// found it logs and returns null.
  /// </summary>
  public static StatsScreen i { 
    get {
      if( s_Instance == null ) {
        s_Instance = FindObjectOfType( typeof( StatsScreen ) ) as StatsScreen;
        if( s_Instance == null ) {
          Debug.Log( "Error: There needs to be exactly one StatsScreen in the scene." );
        }
      }
	      
      return s_Instance;
    }
  }

  /// <summary>
  /// Clearing on disable keeps the accessor from handing out a disabled screen from the cache.
  /// </summary>
  void OnDisable() {
    s_Instance = null;
  }

  void OnEnable() {
    s_Instance = this;
	}

	private StatsCategory currentCategory;

	public CCText shotsText;
	public CCText shots2Text;
	public CCText blocksText;
	public CCText stealsText;
	public CCText subheaderText;
	public UIButton resetButton;
	public UIButton[] subheaderArrows;

	public override void Show() {
	  base.Show();

	  SingletonScript<UIManager>.i.showDialog.Play();

	  BerpIn bi = gameObject.AddComponent<BerpIn>();
	  bi.length = 0.3f;
	  bi.startScale = 1.25f;
	  bi.scaleY = false;

		// On the title there is no current game, so only the all-time view is offered: the arrows
		// are hidden and reset is allowed. In a game both views can be reached and reset is
		// hidden.
		if (SingletonScript<TitleManager>.Exists()) {
			subheaderText.GetComponent<Renderer>().enabled = true;
			subheaderArrows[0].Hide();
			subheaderArrows[1].Hide();
			currentCategory = StatsCategory.AllTime;
			resetButton.Show();
		} else {
			subheaderText.GetComponent<Renderer>().enabled = true;
			subheaderArrows[0].Show();
			subheaderArrows[1].Show();
			resetButton.Hide();
			currentCategory = StatsCategory.CurrentGame;
		}

		UpdateUI();
		SingletonScript<PauseScreen>.i.Hide();
		EndGameScreen.i.Hide();
		Scoreboard.i.Hide();
	}

	void UpdateUI() {
		Player player = SingletonScript<PlayerManager>.i.MainPlayer;

		subheaderText.Text = currentCategory == StatsCategory.CurrentGame ? "CURRENT GAME" : "ALL-TIME";

		if (currentCategory == StatsCategory.CurrentGame) {
			UpdateUI(
				player.ShotsMade,
				player.ShotsAttempted,
				player.ShotsMade3Pt,
				player.ShotsAttempted3Pt,
				player.Blocks,
				player.Steals
				);
		} else {
			int shotsMade2PT = PlayerPrefsx.GetInt("2pt Shots Made");
			int shotsAttempted2PT = PlayerPrefsx.GetInt("2pt Shots Attempted");
			int shotsMade3PT = PlayerPrefsx.GetInt("3pt Shots Made");
			int shotsAttempted3PT = PlayerPrefsx.GetInt("3pt Shots Attempted");
			int blocks = PlayerPrefsx.GetInt("Blocks");
			int steals = PlayerPrefsx.GetInt("Steals");

			// All-time totals are the saved counts plus the main player's current numbers, so 40
			// saved 2pt makes and 5 this game show as 45.
			UpdateUI(
				shotsMade2PT + player.ShotsMade,
				shotsAttempted2PT + player.ShotsAttempted,
				shotsMade3PT + player.ShotsMade3Pt,
				shotsAttempted3PT + player.ShotsAttempted3Pt,
				blocks + player.Blocks,
				steals + player.Steals
				);
		}
	}

	/// <summary>
	/// Percentages are truncated, so 7 made of 9 gives 700 / 9 = 77.7, shown as 77%. Zero attempts
	/// shows 100% instead of dividing by zero.
	/// </summary>
	void UpdateUI(int shotsMade2PT, int shotsAttempted2PT, int shotsMade3PT, int shotsAttempted3PT, int blocks, int steals) {
		int twoPercentage;
		if (shotsAttempted2PT == 0) {
			twoPercentage = 100;
		} else {
			twoPercentage = (int)(shotsMade2PT * 100 / (float)shotsAttempted2PT);
		}

		int threePercentage;
		if (shotsAttempted3PT == 0){
			threePercentage = 100;
		} else {
			threePercentage = (int)(shotsMade3PT * 100 / (float)shotsAttempted3PT);
		}
		
		shotsText.Text = shotsMade2PT.ToString() + " / " + shotsAttempted2PT.ToString() + " 2pt Shots (" + twoPercentage.ToString() + "%)";
		shots2Text.Text = shotsMade3PT.ToString() + " / " + shotsAttempted3PT.ToString() + " 3pt Shots (" + threePercentage.ToString() + "%)";
		blocksText.Text = blocks.ToString() + " Blocks";
		stealsText.Text = steals.ToString() + " Steals";
	}

	public override void Hide() {
	  // Returns early when already hidden, so a second Hide neither reopens the pause screen nor
	  // resends DonePressed to the title.
	  if (!Visible) return;
	  base.Hide();

	  // In a game, the pause screen comes back only if the game is paused; with no GameManager,
	  // the title's DonePressed handler is sent a message.
	  if (SingletonScript<GameManager>.Exists()) {
	  	if (SingletonScript<GameManager>.i.Paused) {
		    SingletonScript<PauseScreen>.i.Show();
		  }
		} else {
			//gotta be title
			SingletonScript<TitleManager>.i.gameObject.SendMessage("DonePressed");
		}
	}

	void DonePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		Hide();
	}

	/// <summary>
	/// Zeroes the six saved totals and redraws; the all-time view still adds in the current game's
	/// numbers.
	/// </summary>
	void ResetPressed() {
		PlayerPrefsx.SetInt("2pt Shots Made", 0);
		PlayerPrefsx.SetInt("2pt Shots Attempted", 0);
		PlayerPrefsx.SetInt("3pt Shots Made", 0);
		PlayerPrefsx.SetInt("3pt Shots Attempted", 0);
		PlayerPrefsx.SetInt("Blocks", 0);
		PlayerPrefsx.SetInt("Steals", 0);

		UpdateUI();
	}

	void PreviousTypePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.AltButton);
		// Mathf.Repeat wraps the numeric category into [0, 2). From 0, 0 - 1 = -1 wraps to 1; from
		// 1, 1 + 1 = 2 wraps to 0. So both arrows toggle between the first two enum values.
		currentCategory = (StatsCategory)Mathf.Repeat((float)currentCategory - 1, 2);
		UpdateUI();
	}

	void NextTypePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.AltButton);
		currentCategory = (StatsCategory)Mathf.Repeat((float)currentCategory + 1, 2);
		UpdateUI();
	}
}
