/*
 * Holds the score entry slots for a screen. It exposes the enabled instance through a static
 * property, which is set on enable, cleared on disable and found by a scene search when null.
 */
using UnityEngine;

public class FriendsHighScoreUI : UIScreen
{
	public Score[] scoreEntries;

	#region Singleton

	static FriendsHighScoreUI s_Instance = null;

	public static FriendsHighScoreUI i
	{
		get
		{
			if( s_Instance == null )
			{
				s_Instance = FindObjectOfType( typeof( FriendsHighScoreUI ) ) as FriendsHighScoreUI;
				if( s_Instance == null )
					Debug.Log( "Error: There needs to be exactly one HighScoresScreen in the scene." );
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
	
	#endregion
}
