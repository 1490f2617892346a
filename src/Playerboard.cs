/*
 * Runs the store screen: one StoreScreen per RosterState category, with only the active one shown,
 * plus a header naming the category, a page-counter subheader and a big-heads toggle. ShowRosterUI
 * is the hub. The category arrows wrap through the enum and call it, and it swaps the active
 * screen, prepares the customize players and ball, shows or hides the attribute panel and resets
 * the page to 1. The page arrows wrap currentPage between 1 and the active screen's pageCount and
 * send UpdateUI to that screen. Show and Hide also switch the store music and record analytics
 * events.
 */
using UnityEngine;

public class Playerboard : UIScreen
{
    public StoreScreen shoesScreen;
    public StoreScreen teamsScreen;
    public StoreScreen ballsScreen;
    public StoreScreen coinsScreen;
    public StoreScreen dunkScreen;
    public StoreScreen extrasScreen;
    /// <summary>
    /// The category screen currently shown. ShowRosterUI hides it before choosing the next one, and
    /// the page arrows forward UpdateUI to it.
    /// </summary>
    StoreScreen activeScreen;
    public Transform itemCostTransform;
    public Transform subheaderTransform;
    public UIScreen header;
	public UIScreen subheader;
    public CCText headerText;
	public CCText subheaderText;
    public Dialog buyGasCapsDialog;
    
    // Big head mode 
    public UIToggleButton bigHeadsButton;
    public CCText bigHeadsText;

    /// <summary>
    /// The category that Show opens.
    /// </summary>
    public RosterState showRosterState;
    public AudioClip storeClip;
    RosterState rosterState;
    public int currentPage;
    /// <summary>
    /// Set in Awake from the number of RosterState names. The category arrows wrap within this
    /// count.
    /// </summary>
    int rosterScreenCount;

    #region Singleton
    static Playerboard s_Instance = null;
    public static Playerboard i {
        get
        {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(Playerboard)) as Playerboard;

                if (s_Instance == null) {
                    Debug.Log("Error: There needs to be exactly one Playerboard in the scene.");
                }
            }

            return s_Instance;
        }
    }
    #endregion

    public RosterState RosterState {
        get { return rosterState; }
    }
    
    void OnEnable () {
        s_Instance = this;
    }
	
    void OnDisable () {
        s_Instance = null;
    }

    public override void Awake ()
    {
	    base.Awake();
        rosterScreenCount = System.Enum.GetNames(typeof(RosterState)).Length;
    }

	void Start ()
	{
        // Brings the toggle button in line with the stored big-heads setting; the label is then
        // written from the same setting.
        if (SingletonScript<PlayerManager>.i.bigHeads) {
    	    bigHeadsButton.Toggle();
	    }
    	bigHeadsText.Text = SingletonScript<PlayerManager>.i.bigHeads ? "BIG HEADS ON" : "BIG HEADS OFF";
    }

    public override void Show ()
    {
        // Sets visible directly rather than calling base.Show; the visible content comes from the
        // header and from ShowRosterUI.
        visible = true;

	    // Pop in background title
        header.Show();

	    ShowRosterUI(showRosterState);

		MusicManager.i.PlayTrack(storeClip); // play store music
        AnalyticsManager.TrackEvent("Show Store");
    }

    public override void Hide ()
    {
        // The early return means the music revert and the Leave Store event happen once per visit,
        // even if Hide is called again.
        if (!Visible) {
            return;
        }

        base.Hide();
		MusicManager.i.RevertTrack();
        AnalyticsManager.TrackEvent("Leave Store");
        AttributeScreen.i.Hide();

        // Saved to PlayerPrefs under ShowingAttributes as 1 or 0.
        PlayerPrefs.SetInt("ShowingAttributes", AttributeScreen.i.ShowingAttributes ? 1 : 0);
    }

    public void ShowRosterUI(RosterState state) {        
        rosterState = state;

        headerText.Text = rosterState.ToString().ToUpper();

        // Outside the Balls category, any ball the customize player is holding is dropped and its
        // object destroyed.
        if (rosterState != RosterState.Balls && StoreManager.i.CustomizePlayer.HoldingBall != null) {
            Ball heldBall = StoreManager.i.CustomizePlayer.HoldingBall;
            StoreManager.i.CustomizePlayer.DropBall(StoreManager.i.CustomizePlayer.HoldingBall);
            Destroy(heldBall.gameObject);
        }

        // If a customize basketball exists, it is shown only for Balls and hidden otherwise. If
        // none exists, entering Balls asks StoreManager to view the selected ball.
        if (StoreManager.i.CustomizeBasketball) {
            StoreManager.i.CustomizeBasketball.gameObject.SetActive(rosterState == RosterState.Balls);
        }
        else if (rosterState == RosterState.Balls) {
            StoreManager.i.ViewBall(CharacterManager.i.SelectedBallID);
        }

        if (activeScreen != null) {
            activeScreen.Hide();
        }

        // A state with no matching screen leaves activeScreen unchanged, and that screen was
        // hidden just above.
        if (rosterState == RosterState.Teams) {
            activeScreen = teamsScreen;
        }
        else if (rosterState == RosterState.Shoes) {
            activeScreen = shoesScreen;
        }
        else if (rosterState == RosterState.Dunks) {
            activeScreen = dunkScreen;
        }
        else if (rosterState == RosterState.Balls) {
            activeScreen = ballsScreen;
        }
        else if (rosterState == RosterState.Extras) {
            activeScreen = extrasScreen;
        }
        else if (rosterState == RosterState.Coins) {
            activeScreen = coinsScreen;
        }

        // The previewed items go back first, so the page shows (and the player settings below
        // reach) the selected ones.
        StoreManager.i.RevertVisibleItems();

        if (activeScreen != null) {
            activeScreen.Show();
        }

        // For every category except Dunks, Coins and Extras, the dunk-unlock panel is hidden and
        // the attribute panel is shown. Those three categories hide the attribute panel.
        if (rosterState != RosterState.Dunks && rosterState != RosterState.Coins && rosterState != RosterState.Extras) {
            UnlockDunkScreen.i.Hide();
            AttributeScreen.i.Show();
        }
        else {
            AttributeScreen.i.Hide();
        }

        // Every category change starts again at page 1, so a three-page screen reads "1 OF 3".
        currentPage = 1;
        subheaderText.Text = currentPage.ToString() + " OF " + activeScreen.pageCount.ToString();

		// The page subheader appears only for categories with more than one page, and never for
		// Coins or Extras.
		if (rosterState != RosterState.Coins && rosterState != RosterState.Extras && activeScreen.pageCount > 1) {
			subheader.Show();
		}
		else {
			subheader.Hide();
		}

        // Both customize players are hidden on the Dunks page and shown on every other page.
        StoreManager.i.CustomizePlayer.gameObject.SetActive(rosterState != RosterState.Dunks);
        StoreManager.i.CustomizePlayerTeammate.gameObject.SetActive(rosterState != RosterState.Dunks);
    }

    /// <summary>
    /// Only Shoes refreshes here, using the current page. The other categories do nothing.
    /// </summary>
    public void UpdateUI() {
        if (rosterState == RosterState.Teams) {
        }
        else if (rosterState == RosterState.Shoes) {
            shoesScreen.GetComponent<ShoesScreen>().UpdateUI(currentPage);
        }
        else if (rosterState == RosterState.Dunks) {
        }
        else if (rosterState == RosterState.Balls) {
        }
    }

    /// <summary>
    /// Buy presses are forwarded by message to the Teams, Balls, Shoes or Dunks screen. In Coins or
    /// Extras they only play the sound.
    /// </summary>
    void BuyPressed(UIButton button) {
        UIManager.i.PlaySound(UISound.AltButton);

        if (rosterState == RosterState.Teams) {
            teamsScreen.SendMessage("BuyPressed", button);
        }
        else if (rosterState == RosterState.Balls) {
            ballsScreen.SendMessage("BuyPressed", button);
        }
        else if (rosterState == RosterState.Shoes) {
            shoesScreen.SendMessage("BuyPressed", button);
        }
        else if (rosterState == RosterState.Dunks) {
            dunkScreen.SendMessage("BuyPressed", button);
        }
    }

    void PreviousCategoryPressed() {
        UIManager.i.PlaySound(UISound.MainButton);

        ShowRosterUI((RosterState)Mathfx.Repeat((int)rosterState - 1, rosterScreenCount));
    }

    void NextCategoryPressed() {
        UIManager.i.PlaySound(UISound.MainButton);

        ShowRosterUI((RosterState)Mathfx.Repeat((int)rosterState + 1, rosterScreenCount));
    }

    void PreviousGroupPressed(UIButton button) {
        UIManager.i.PlaySound(UISound.AltButton);

        // RepeatRange keeps the page between 1 and pageCount. The label and the screen's UpdateUI
        // then receive the new page.
        currentPage = Mathfx.RepeatRange(currentPage - 1, 1, activeScreen.pageCount);
        subheaderText.Text = currentPage.ToString() + " OF " + activeScreen.pageCount.ToString();
        activeScreen.SendMessage("UpdateUI", currentPage);
    }

    void NextGroupPressed(UIButton button) {
        UIManager.i.PlaySound(UISound.AltButton);

        currentPage = Mathfx.RepeatRange(currentPage + 1, 1, activeScreen.pageCount);
        subheaderText.Text = currentPage.ToString() + " OF " + activeScreen.pageCount.ToString();
        activeScreen.SendMessage("UpdateUI", currentPage);
    }

    void ToggleBigHeadsPressed(UIButton button) {
        UIManager.i.PlaySound(UISound.MainButton);

		// Big heads is allowed after any purchase or from level 20 up. Otherwise the setting stays
		// as it is and a one-button dialog explains the requirement.
		if (PackManager.HasBoughtSomething() || LevelingScreen.i.CurrentLevel >= 20) {
			SingletonScript<PlayerManager>.i.SetBigHeads(!SingletonScript<PlayerManager>.i.bigHeads);
            bigHeadsText.Text = SingletonScript<PlayerManager>.i.bigHeads ? "BIG HEADS ON" : "BIG HEADS OFF";
		}
		else { // have not bought a pack
            // The toggle is flipped back so the button matches the unchanged setting.
            UIToggleButton tb = button.GetComponent<UIToggleButton>();
            tb.Toggle();

            Dialog dialog = SingletonScript<DialogManager>.i.ShowOneButtonDialog("Not Available", "Big heads requires LEVEL 20 or purchasing a coin pack.", "Okay");
            UIManager.i.showDialogSliding.Play();
            // The dialog's button calls CloseDialogEvent on this object, which plays a click and
            // closes the dialog.
            dialog.SetEvent("Button 1", gameObject, "CloseDialogEvent");
		}

    }

    void CloseDialogEvent(Dialog dialog) {
        UIManager.i.PlaySound(UISound.MainButton);
        dialog.Close();
    }
}
