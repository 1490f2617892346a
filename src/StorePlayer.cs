/*
 * Makes a store character taunt at random intervals of 6 to 20 seconds, skipping the taunt while
 * the roster board is in its Balls state.
 */
using UnityEngine;
using System.Collections;

public class StorePlayer : MonoBehaviour {

	Player player;

	void OnEnable () {
		player = gameObject.GetComponent<Player>();
		StartCoroutine(TauntHelper());
	}

	IEnumerator TauntHelper() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(6.0f, 20.0f));
			if (Playerboard.i.RosterState != RosterState.Balls) {
				player.Taunt(-1, false);
			}
		}
	}
}
