/*
 * Shows the end-of-season summary for a team match. It reads the win and loss totals from
 * TeamMatchManager, picks a header and particles from the win count, writes the record line, saves
 * a new best and resets the manager. It then reports the result to analytics, and the continue
 * button hides the screen and loads the Hangar level.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamMatchEndScreen : SingletonScript<TeamMatchEndScreen>
{

    public CCText headerText;
    public CCText recordText;
    public Transform newRecordTransform;
	public UIButton continueButton;

    public ParticleSystem[] wonParticles;

    private bool visible = false;

    public bool Visible
    {
        get { return visible; }
    }

    // Use this for initialization
    void Awake ()
    {
        Hide();
    }

	[ContextMenu("ForceShow")]
    public void Show()
    {
        visible = true;

        Utilityx.SetVisibility(transform, true);

        SingletonScript<TeamMatchEndScene>.i.Show();

        int wins = SingletonScript<TeamMatchManager>.i.GetWins();
        int losses = SingletonScript<TeamMatchManager>.i.GetLosses();

        // Checked in order, so a full season of wins takes the first branch before the fixed
        // counts of 4 and 3 are tried; any other count gets the last header.
        if (wins == TeamMatchManager.SeasonLength)
        {
            headerText.Text = "PERFECT\nSEASON!";
        }
        else if (wins == 4)
        {
            headerText.Text = "GREAT\nSEASON!";
        }
        else if (wins == 3)
        {
            headerText.Text = "GOOD\nSEASON";
        }
        else
        {
            headerText.Text = "YOU CAN\nDO BETTER";
        }
        if (wins >= 4)
        {
            foreach (var particle in wonParticles)
            {
                particle.Play();
            }
        }

        // Plural unless the count is exactly one: 0 gives "0 WINS", 1 gives "1 WIN", and 2 losses
        // give "2 LOSSES".
        recordText.Text = wins + " WIN" + ((wins == 0 || wins >= 2) ? "S" : "");
        recordText.Text += (", " + losses + " LOSS" + ((losses == 0 || losses >= 2) ? "ES" : ""));

        if (SingletonScript<TeamMatchManager>.i.IsRecord())
        {
            Utilityx.SetVisibility(newRecordTransform, true);
            PlayerPrefsx.SetInt("TeamMatchBestRecord", SingletonScript<TeamMatchManager>.i.GetWins());
        }
        else
        {
            Utilityx.SetVisibility(newRecordTransform, false);
        }


		// Must come after the totals and the record check above, which read from the manager
		// before it is reset.
		SingletonScript<TeamMatchManager>.i.Reset ();
		
        continueButton.Show();

        Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
        analyticsInfo["Wins"] = "Wins" + wins.ToString();
        analyticsInfo["Losses"] = "Losses" + losses.ToString();
        AnalyticsManager.TrackEvent("Team Match End", analyticsInfo);
    }

    public void Hide()
    {
        Utilityx.SetVisibility(transform, false);
        visible = false;
        SingletonScript<TeamMatchEndScene>.i.Hide();
        continueButton.Hide();
    }

    void ContinuePressed()
    {
        SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
        Hide();
        Application.LoadLevel("Hangar");
    }
}
