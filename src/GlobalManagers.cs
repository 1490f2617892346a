using UnityEngine;

/// <summary>
/// Awake also runs in the editor, so spawning is limited to play mode.
/// </summary>
[ExecuteInEditMode]
public class GlobalManagers : MonoBehaviour
{
	public GameObject[] general;
	public GameObject[] iOS;
	public GameObject[] android;
	public GameObject[] mac;
	public GameObject[] web;
	
	private static GlobalManagers instance;
	
	void Awake()
	{
		if(Application.isPlaying) 
		{
			// The first instance survives scene loads. Copies in reloaded scenes destroy
			// themselves, so managers spawn once.
			if(instance != null && instance != this)
			{
				Destroy(gameObject);
			}
			else
			{
				instance = this;
				
				DontDestroyOnLoad(gameObject);
			
				SpawnObjects(general);
			
#if UNITY_IPHONE
				SpawnObjects(iOS);
#elif UNITY_ANDROID
				SpawnObjects(android);
#elif UNITY_STANDALONE_OSX
				SpawnObjects(mac);
#elif UNITY_WEBPLAYER
				SpawnObjects(web);
#endif
			}
		}
	}
	
	void SpawnObjects(GameObject[] gos)
	{
		for(int i = 0; i <  gos.Length; i++)
		{
			if( gos[i] == null) { continue; }
			GameObject go = Instantiate(gos[i]);
			DontDestroyOnLoad(go);
			go.transform.parent = transform;
			
			// Remove (Clone) from name, except for the session manager
			if(go.name.Contains("(Clone)") && !go.name.Contains("SessionMManager")) 
			{ 
				// Strips the 7-character "(Clone)" suffix so managers keep their prefab names.
				go.name = go.name.Remove(go.name.Length-7); 
			}
		}
	}
	
	void OnApplicationPause(bool p)
	{
		// Saves only when the app goes into the background, not when it resumes.
		if(!p) { return; }
		
		// Written as yyyymmdd, so no two days give the same number.
		int today = System.DateTime.Today.Year*10000+System.DateTime.Today.Month*100+System.DateTime.Today.Day;

		bool finishedTutorial = PlayerPrefs.GetInt("FinishedTutorial", 0) == 1;
		
		PlayerPrefs.SetInt("LastLaunchDate", today);
		if(finishedTutorial) { PlayerPrefs.SetInt("FirstLaunch", 1); }
	}
	
	[ContextMenu("Take Screenshot")]
	void TakeScreenshot()
	{
		Application.CaptureScreenshot("Screenshot.png", 4);
	}
}
