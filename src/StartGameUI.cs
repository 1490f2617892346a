/*
 * Start-of-game banner that names the next opponent's location and hides itself 3.2 seconds after
 * Show. Its static i property returns the enabled instance, or searches the scene and logs an
 * error when none is found.
 */
using UnityEngine;
using System.Collections;

public class StartGameUI : UIScreen
{
	public CCText textMesh;
	
	private static StartGameUI s_Instance = null;
	
	public static StartGameUI i
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(StartGameUI)) as StartGameUI;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one StartGameUI in the scene.");
				}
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
	
	public override void Show()
	{
		base.Show();
		
		Team enemyTeam = SingletonScript<CharacterManager>.i.TeamForID(SingletonScript<TeamMatchManager>.i.NextOpponent());
		
		// None once the season is over (a last match left by Quit); a multiplayer game starts here too.
		if (enemyTeam != null) textMesh.Text = enemyTeam.locationName;
		
		// Hide runs after the delay whether or not the label was updated.
		StartCoroutine(AutoHideHelper());
	}
	
	IEnumerator AutoHideHelper()
	{
		yield return new WaitForSeconds(3.2f);
		
		Hide();
	}
	
	public override void Hide()
	{
		base.Hide();
	}
}
