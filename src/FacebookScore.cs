/*
 * Holds one score entry: an id, a score and an optional icon texture, set by whichever constructor
 * is used.
 */
using UnityEngine;

public class FacebookScore
{
	public string id;
	public int score;
	public Texture2D icon;
	
	public FacebookScore() {}
	
	public FacebookScore(string i, int s)
	{
		id = i;
		score = s;
	}
	
	public FacebookScore(string i, int s, Texture2D t)
	{
		id = i;
		score = s;
		icon = t;
	}
}
