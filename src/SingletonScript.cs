using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind scripts: i finds the instance in the scene once and keeps it
/// until it is destroyed. Subclasses keep their own Awake, OnEnable and OnDisable, so the lookup
/// does not rest on those messages.
/// </summary>
public class SingletonScript<T> : MonoBehaviour where T : SingletonScript<T> {

	private static T s_Instance = null;
	public static T i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(T)) as T;

				if (s_Instance == null) {
					Debug.Log("Error: There needs to be exactly one " + typeof(T).Name + " in the scene.");
				}
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// True while an active instance is in the scene, so a GameManager switched off under the title
	/// does not count; unlike i, it logs nothing when there is none.
	/// </summary>
	public static bool Exists () {
		if (s_Instance == null) {
			s_Instance = FindObjectOfType(typeof(T)) as T;
		}
		return s_Instance != null && s_Instance.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// A new scene may hold a new instance, so the next i looks again.
	/// </summary>
	public virtual void OnLevelWasLoaded () {
		s_Instance = null;
	}
}
