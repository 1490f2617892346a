/*
 * Plays the main button sound, then opens the leaderboard with the HOTSPOTS_SCORE id.
 */
using UnityEngine;

public class ShowGameCenterButton : MonoBehaviour {

	void ButtonPressed () {
	  SingletonScript<UIManager>.i.PlaySound( UISound.MainButton );
	  SingletonScript<LeaderboardManager>.i.ShowLeaderboard("HOTSPOTS_SCORE");
	}
}
