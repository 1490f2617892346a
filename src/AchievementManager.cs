/*
 * Stores achievement completion in PlayerPrefs. Awake loads each achievement's completed flag, and
 * ReportAchievement saves progress text and marks the achievement complete once progress reaches
 * 100.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public string name;
	public string androidID;
	public string macName;
	public int OKName;
	[HideInInspector]
	public bool completed;
	public Achievement(string n, string a, string m, int ok)
	{
		name = n;
		androidID = a;
		macName = m;
		OKName = ok;
	}
}

public class AchievementManager : SingletonScript<AchievementManager>
{
	public Achievement[] achievements;
	
	void Awake()
	{
		foreach(Achievement achievement in achievements)
		{
			// The completed flag is an int stored under the achievement's plain name: 1 means
			// done, and a missing key reads as 0.
			achievement.completed = PlayerPrefs.GetInt(achievement.name, 0) == 1;
		}
	}
	
	public static void ReportAchievement(string name, float completion)
	{
		Achievement achievement = i.GetAchievement(name);
		if(achievement == null)
		{
			Debug.Log("Can't find achievement with name: " + name);
			return;
		}
		// Once an achievement is complete, later reports are ignored, so its saved progress is
		// never overwritten.
		if(achievement.completed)
			return;
		// "n0" rounds to a whole number with group separators, so 99.6 is saved as "100" even
		// though it stays incomplete.
		PlayerPrefsx.SetString("Achievement-" + name, completion.ToString("n0"));
		if(completion >= 100)
		{
			PlayerPrefs.SetInt(name, 1);
			achievement.completed = true;
		}
	}
	
	public static void ShowAchievements()
	{
	}
	
	public Achievement GetAchievement(string name)
	{
		foreach(Achievement achievement in achievements)
		{
			if(achievement.name == name)
				return achievement;
		}
		Debug.Log("Achievement not found: " + name);
		return null;
	}
}
