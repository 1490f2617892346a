/*
 * Holds a local score entry's name, value and metadata string.
 */
using UnityEngine;

public class LocalScore
{
	public string name;
    public int score;
    public string	metadata;
	
	public LocalScore() { }
	public LocalScore(string n, int s, string md)
	{
		name = n;
        score = s;
		metadata = md;
	}
}
