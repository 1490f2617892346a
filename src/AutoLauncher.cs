/*
 * Saves the game type, swipes to black, shows the fader and loads "Court Base".
 */
using UnityEngine;
using System.Collections;

public class AutoLauncher : MonoBehaviour {
	
	public GameType gameType;
	
	private IEnumerator Start () {
		
		PlayerPrefs.SetInt("GameType", (int)gameType);
		
		yield return SingletonScript<Swiper>.i.SwipeToBlack();
		SingletonScript<Fader>.i.Show();
		
		UnityEngine.SceneManagement.SceneManager.LoadScene("Court Base");
	}
}
