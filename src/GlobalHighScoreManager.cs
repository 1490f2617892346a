/*
 * Declares a static scoresUpdated event for listeners; nothing else is declared.
 */
using UnityEngine;

public class GlobalHighScoreManager : SingletonScript<GlobalHighScoreManager>
{	
	//OBSERVER PATTERN
    public static event System.Action scoresUpdated;
}
