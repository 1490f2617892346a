/*
 * Passes a message straight on to Unity's Debug.Log.
 */
using UnityEngine;

public static class Debugx {

	public static void Log (object message) {
		Debug.Log(message);
	}
}
