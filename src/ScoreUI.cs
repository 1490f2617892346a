/*
 * Keeps the score label in step with the court scores. NewGame sets the text silently, while
 * UpdateScores also plays a sound and pops the label.
 */
using UnityEngine;

public class ScoreUI : SingletonScript<ScoreUI>
{
	public CCText textMesh;
	
	public AudioClip updateClip;
	
	public void Show()
	{
		Utilityx.SetVisibility(transform, true);
	}
	
	public void Hide()
	{
		Utilityx.SetVisibility(transform, false);
	}
	
	public void NewGame()
	{
		// Arcade games and the three multiplayer modes show the enemy score then the main team
		// score, as in "12-10". Other modes show the enemy team's score alone.
		if (SingletonScript<GameManager>.i.ArcadeGame)
		{						
			// The "n0" format shows whole numbers with group separators, so 1234 becomes "1,234"
			// in cultures that use commas.
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0")+"-"+
				SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Main).ToString("n0");
		}
		else
		{
			if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP
					|| SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP
					|| SingletonScript<GameManager>.i.GameType == GameType.ShootoutMP)
			{
				textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0")+"-"+
					SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Main).ToString("n0");
			}
			else
			{
				textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0");
			}
		}
	}
	
	public void UpdateScores()
	{
		if (SingletonScript<GameManager>.i.ArcadeGame)
		{		
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0")+"-"+
				SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Main).ToString("n0");
		}
		else
		{
			if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP
					|| SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP
					|| SingletonScript<GameManager>.i.GameType == GameType.ShootoutMP)
			{
				textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0")+"-"+
					SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Main).ToString("n0");
			}
			else
			{
				textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(TeamType.Enemy).ToString("n0");
			}
		}
		
		SingletonScript<AudioManager>.i.PlayClipAtPosition(updateClip, Camera.main.transform.position, 1, 1.0f);
		
		// Each score change replays the pop-in on the label.
		BerpIn.BerpInTransform(textMesh.transform, 0.45f, 1.4f);
	}
}
