/*
 * Store page that lays out team logos in pages of nine, highlights the selected character's team,
 * and lets the player view, switch or buy teams. Start gathers the child FloatingTeam slots in
 * name order. Show works out the page count and draws page 1 through UpdateUI, which assigns one
 * visible team to each slot. Pressing a slot views a character and drives the UnlockScreen panel
 * through UpdateButtonsUI. Buying goes through a two-button dialog whose events call back into
 * this object by method name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamsScreen : StoreScreen
{
    /// <summary>
    /// Slots in child-name order; UpdateUI fills them in this order, so the sort in Start decides
    /// where each team appears.
    /// </summary>
    List<FloatingTeam> teamList = new List<FloatingTeam>();
    FloatingTeam selectedTeam;

    public UIButton switchButton;
    public UIButton infoButton;

    /// <summary>
    /// Page last drawn by UpdateUI, counted from 1; asking for the same page again skips the
    /// redraw.
    /// </summary>
    int visiblePage = 0;

    void Start()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            children.Add(child);
        }

        children.Sort(delegate (Transform a, Transform b) { return a.name.CompareTo(b.name);});

        int selectedTeamID = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id;

        foreach (Transform child in children)
        {
            FloatingTeam floatingTeam = child.GetComponent<FloatingTeam>();
            if (floatingTeam)
            {              
                teamList.Add(floatingTeam);
            }
        }
    }

    public override void Show()
    {
        base.Show();

        // -1 matches no page, so the UpdateUI call below always redraws, even if page 1 was shown
        // before.
        visiblePage = -1;

        // Nine teams per page, rounded up: 10 visible teams give 2 pages, 9 give 1, none give 0.
        pageCount = (int)Mathf.Ceil(SingletonScript<CharacterManager>.i.VisibleTeams().Count / 9f);

        UpdateUI(1);
    }

    public override void Hide()
    {
        base.Hide();

        UnlockScreen.i.Hide();
    }

    void ItemPressed(UIButton button)
    {
        SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
        SingletonScript<UIManager>.i.storeSelectTeam.Play();
        
        selectedTeam = button.GetComponent<FloatingTeam>();

        Team team = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum);

        // Defaults to the team's first player; if the pressed team holds the selected character,
        // that character is shown instead.
        int selectedPlayer = team.players[0];

        if (team.id == SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id)
        {
            selectedPlayer = SingletonScript<CharacterManager>.i.SelectedCharacterID;
        }

        SingletonScript<StoreManager>.i.ViewCharacter(selectedPlayer, true);

        // All slots are dimmed first, then only the pressed one is lit.
        foreach (FloatingTeam floatingTeam in teamList)
        {
            SetTeamColor(floatingTeam, false);
        }

        SetTeamColor(selectedTeam, true);

        UpdateButtonsUI();
    }

    public void UpdateUI(int currentPage)
    {
        if (visiblePage == currentPage)
        {
            return;
        }

        List<Team> teams = SingletonScript<CharacterManager>.i.VisibleTeams();

        int selectedTeamID = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id;

        // Cleared here and set again only if the selected character's team is on this page.
        // Otherwise UpdateButtonsUI hides the unlock panel, as nothing on the page is selected.
        selectedTeam = null;

        int currentLevel = SingletonScript<LevelingScreen>.i.CurrentLevel;

        Material lockMat = SingletonScript<StoreManager>.i.lockMat;
        Material goldLockMat = SingletonScript<StoreManager>.i.goldLockMat;

        // First team of the page: page 2 starts at index 9. Each slot then takes the next index,
        // and slots past the end of the list are hidden.
        int teamIndex = (currentPage - 1) * 9;

        foreach (FloatingTeam floatingTeam in teamList)
        {


            if (teamIndex < teams.Count)
            {
                Team team = teams[teamIndex];
                int teamNum = team.id;

                // Activated before SetTeamColor, which skips inactive slots.
                floatingTeam.gameObject.SetActive(true);
                floatingTeam.button.Show();

                floatingTeam.teamNum = teamNum;

                SetTeamColor(floatingTeam, floatingTeam.teamNum == selectedTeamID);
                // Gold lock when the player's level is below the team's required level, plain lock
                // otherwise; the lock shows only while the team is still locked.
                floatingTeam.lockTransform.GetComponent<Renderer>().material = currentLevel >= team.level ? lockMat : goldLockMat;
                Utilityx.SetVisibility(floatingTeam.lockTransform, !SingletonScript<CharacterManager>.i.TeamUnlocked(teamNum));

                if(floatingTeam.teamNum == selectedTeamID)
                {
                    selectedTeam = floatingTeam;
                }
            }
            else
            {
                floatingTeam.button.Hide();
                floatingTeam.gameObject.SetActive(false);
            }

            teamIndex++;
        }

        UpdateButtonsUI();

        visiblePage = currentPage;

    }

    void SetTeamColor(FloatingTeam floatingTeam, bool selected)
    {
        // Inactive slots have no team on the current page, so they are left as they are.
        if (!floatingTeam.gameObject.activeSelf)
        {
            return;
        }

        Team team = SingletonScript<CharacterManager>.i.TeamForID(floatingTeam.teamNum);
        UIButton button = floatingTeam.gameObject.GetComponent<UIButton>();

        if(team == null)
        {
            return;
        }

        floatingTeam.logoTransform.GetComponent<Renderer>().material.mainTexture = team.logoTex;

        // Selected slots get white and full logo saturation; the others get half grey and half
        // saturation.
        button.colors[0] = selected ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);
        button.colors[1] = Color.grey;

        floatingTeam.logoTransform.GetComponent<Renderer>().material.SetFloat("_Saturation", selected ? 1f : 0.5f);

        Utilityx.SetColor(floatingTeam.logoTransform, selected ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f));
    }

    void UpdateButtonsUI()
    {
        if(selectedTeam == null)
        {
            UnlockScreen.i.Hide();
            return;
        }

        int teamID = selectedTeam.teamNum;

        // The panel shows only for a locked team, with that team's cost and level requirement.
        if (SingletonScript<CharacterManager>.i.TeamUnlocked(teamID))
        {
            UnlockScreen.i.Hide();
        }
        else
        {
            Team team = SingletonScript<CharacterManager>.i.TeamForID(teamID);
            UnlockScreen.i.Show(team.cost, team.level);
        }
    }

    void BuyPressed(UIButton button)
    {
        int cost = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).cost;

        // Only the confirmation is gated on coins here; the coins are spent when the dialog's
        // first button fires BuyCharacterDialogEvent.
        if (cost <= SingletonScript<CurrencyManager>.i.Amount)
        {
            Dialog dialog = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Get Team", "Would you like to unlock this team for " + cost.ToString("n0") + " coins?", "Unlock Team", "No Thanks");
            SingletonScript<UIManager>.i.showDialogSliding.Play();
            // The events name methods on this object, so renaming BuyCharacterDialogEvent or
            // CloseDialogEvent breaks the dialog.
            dialog.SetEvent("Button 1", gameObject, "BuyCharacterDialogEvent");
            dialog.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
        }
        else
        {
            SingletonScript<StoreManager>.i.ShowNotEnoughCoinsDialog("characters", cost);
        }
    }

    //Event from our dialog tells us to unlock our selected team
    void BuyCharacterDialogEvent(Dialog dialog)
    {
        // Relies on selectedTeam still being the slot that was pressed before BuyPressed.
        int cost = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).cost;

        dialog.Close();

        selectedTeam.Unlock();

        SingletonScript<CharacterManager>.i.UnlockTeam(selectedTeam.teamNum);
        SingletonScript<CurrencyManager>.i.Spend(cost);

        Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
        analyticsInfo["Object"] = "Character" + selectedTeam.teamNum.ToString();
        AnalyticsManager.TrackEvent("Buy Character", analyticsInfo);

        UnlockScreen.i.Hide();

        // After the purchase, the team's first player becomes the selected character.
        SingletonScript<CharacterManager>.i.SelectedCharacterID = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).players[0];

        SingletonScript<StoreManager>.i.FadeInPlayerColors();
        SingletonScript<UIManager>.i.buyCrumb.Play();
    }

    void CloseDialogEvent(Dialog d)
    {
		SingletonScript<UIManager> .i.PlaySound(UISound.MainButton);
        d.Close();
    }

    void SwitchPressed(UIButton button)
    {
        SingletonScript<UIManager>.i.storeSwitchTeammate.Play();

        SingletonScript<StoreManager>.i.SwitchCharacters();
    }
}
