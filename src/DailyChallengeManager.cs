/*
 * Challenge records which event to count, the score to reach and an optional time limit. The
 * manager adds the score of each matching event reported to LogEvent until the target is met, then
 * raises completedChallengeEvent once. SetDatabase builds the challenge array from comma-separated
 * text, and NewGame runs the court's game clock for timed challenges.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Serializable so that challenge arrays can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class Challenge
{
	public string id;
	public string description;
	public ChallengeEvent targetEvent;
	public string targetEventMetadata;
	public int targetScore;
	public int timeLimit;
}
public class DailyChallengeManager : SingletonScript<DailyChallengeManager>
{
	public Challenge[] challenges;
	
	bool completedChallenge;
	public bool CompletedChallenge { get { return completedChallenge; } }
	Challenge currentChallenge;
	public Challenge CurrentChallenge { get { return currentChallenge; } }
	bool hasGottenChallenge;
	int currentProgress;
	public int debugForceChallengeNum = -1;
	
	public static event System.Action<Challenge> completedChallengeEvent;
	
	void OnEnable()
	{
		CourtManager.scoreEvent += scoreEvent;
	}
	
	void OnDisable()
	{
		CourtManager.scoreEvent -= scoreEvent;
	}
	
	void Awake()
	{
		currentChallenge = GetCurrentChallenge();
		completedChallenge = false;
	}
	
	public void NewGame()
	{
		currentProgress   = 0;
		// A positive time limit becomes the court's game clock in seconds and starts it; otherwise
		// the clock is switched off.
		if(currentChallenge != null && currentChallenge.timeLimit > 0)
		{
			CourtManager.i.GameClockActive = true;
			CourtManager.i.GameClock       = currentChallenge.timeLimit;
		} else
		{
			CourtManager.i.GameClockActive = false;
		}
	}
	
	public void EndGame()
	{
		
	}
	
	public void LogEvent(ChallengeEvent challengeEvent, string meta, int score)
	{
		// Counts only while a challenge is loaded and not yet completed, and only in a challenge
		// game.
		if(null == currentChallenge || 
			completedChallenge || 
			!GameManager.i.ChallengeGame) { return; }
		
		if(currentChallenge.targetEvent != challengeEvent) { return; }
		
		currentProgress += score;
		if(currentProgress >= currentChallenge.targetScore)
		{
			CompleteChallenge();
		}
	}
	
	public int GetPointsLeftForCurrentChallenge()
	{
		// Returns -1 when there is no challenge or its target is 1. Otherwise it returns the
		// points still needed, clamped to 0..1000: target 10 with progress 4 gives 6, and progress
		// 12 gives 0.
		if(null == currentChallenge || currentChallenge.targetScore == 1) { return -1; }
		
		return Mathf.Clamp(currentChallenge.targetScore - currentProgress, 0, 1000);
	}
	
	void CompleteChallenge()
	{
		// The completed flag makes the event fire at most once per challenge.
		if(completedChallenge) { return; }
		if(null == currentChallenge) { return; }
		
		Debug.Log("Completed Challenge: "+currentChallenge.id);
		completedChallenge = true;
		
		if (completedChallengeEvent != null) { completedChallengeEvent(currentChallenge); }
	}
	
	public void UpdateUI()
	{
		// Reloads the current challenge and clears its completed flag.
		currentChallenge = GetCurrentChallenge();
		completedChallenge = false;	
	}
	
	Challenge ChallengeForID(string id)
	{
		foreach(Challenge challenge in challenges)
		{
			if(challenge.id == id) { return challenge; }
		}
		
		Debug.Log("Didn't find Challenge with id: " + id);
		return null;
	}
	
	Challenge GetCurrentChallenge()
	{
		return null;
	}
	
	public void Save()
	{
	}
	
	public void SetDatabase(string data)
	{
		char[] lineBreak = new char[] {'\n' };
		char[] comma     = new char[] {','  };
		
		string[] rows = data.Split(lineBreak);
		ArrayList challengeList = new ArrayList();
		int rowsParsed = 0;
		foreach(string row in rows)
		{
				rowsParsed++;
				
				// Splits into at most six fields, so any commas after the fifth stay inside the
				// time-limit field. A row "a,b,c,d,5,30" gives id a, description b, metadata d,
				// target 5 and limit 30. Rows with fewer than six fields, an empty id, the id "ID"
				// or an id containing "Level" are skipped.
				string[] fields = row.Split(comma, 6);
				
				// Dont read blank or incomplete rows
				if(fields.Length > 5 && 
				   fields[0] != string.Empty &&
				   fields[0] != "ID" &&
				   !fields[0].Contains("Level"))
				{
					Challenge challenge = new Challenge();
					challenge.id                = fields[0];
					challenge.description       = fields[1];
					challenge.targetEventMetadata = fields[3];
					challenge.targetScore       = Utilityx.ParseInt(fields[4]);
					challenge.timeLimit         = Utilityx.ParseInt(fields[5]);
					
					challengeList.Add(challenge);
				}
		}
		
		Debug.Log("Loading " + (challengeList.Count) + " Daily Challenges");
		
		challenges = challengeList.ToArray(typeof(Challenge)) as Challenge[];
	}
	
	void scoreEvent(Player player, Ball ball, int points, ShotType shotType)
	{
	}
	
	void missEvent(Player player, Ball ball, int points, ShotType shotType)
	{
	}
}
