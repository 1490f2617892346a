/*
 * GlobalScore bundles one leaderboard entry's alias, player id, score and metadata string; the
 * manager singleton declares no members.
 */
using UnityEngine;

public class GlobalScore
{
	public string alias;
    public string playerId;
    public int score;
    public string	metadata;
	
	public GlobalScore(string n, string id, int s, string md)
	{
		alias = n;
		playerId = id;
        score = s;
		metadata = md;
	}
}
public class GameCenterHighScoreManager : SingletonScript<GameCenterHighScoreManager>
{
}
