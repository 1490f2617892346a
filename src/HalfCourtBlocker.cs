/*
 * Enables this object's collider for Tutorial, ShootoutMP and Hotspots games and disables it for
 * every other game type and when the title launches. The handlers are subscribed only while the
 * object is enabled.
 */
using UnityEngine;

public class HalfCourtBlocker : MonoBehaviour {
	void OnEnable() {
		GameManager.newGameEvent += newGameEvent;
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
	}

	void OnDisable() {
		GameManager.newGameEvent -= newGameEvent;
        TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
	}

	void newGameEvent(GameType type) {
		Debug.Log("setting up half court blocker");

        if (type == GameType.Tutorial || type == GameType.ShootoutMP || type == GameType.Hotspots) {
			GetComponent<Collider>().enabled = true;
		} 
        else {
			GetComponent<Collider>().enabled = false;
		}
	}

    void titleLaunchedEvent() {
        GetComponent<Collider>().enabled = false;
    }
}
