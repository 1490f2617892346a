/*
 * Finds the one AccessoryManager in the scene on first access and caches it. If none exists it
 * logs and returns null.
 */
using UnityEngine;

public class AccessoryManager : MonoBehaviour {
	private static AccessoryManager _instance = null;
    public static AccessoryManager instance
    {
       get {
           if (_instance == null) {
               _instance = FindObjectOfType(typeof(AccessoryManager)) as AccessoryManager;
			  if(_instance == null) {
               Debug.Log("Could not locate an AccessoryManager object.  You have to have exactly one AccessoryManager in the scene.");
				}           }
           return _instance;
       }
    }
	
	void OnDisable() {
		// Forces a fresh scene search on the next access.
		_instance = null;
	}
}
