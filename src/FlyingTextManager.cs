using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the flying pop-up texts from a pool and takes them back. Miss hints are a setting saved
/// in PlayerPrefs, on at first.
/// </summary>
public class FlyingTextManager : SingletonScript<FlyingTextManager> {
	public FlyingText coinTextPrefab;

	private List<FlyingText> pool = new List<FlyingText>();

	public bool ShowMissHints {
		get { return PlayerPrefs.GetInt("ShowMissHints", 1) == 1; }
	}

	public void SetMissHints (bool show) {
		PlayerPrefs.SetInt("ShowMissHints", show ? 1 : 0);
	}

	public FlyingText CreateCoinText (Vector3 position, int worth) {
		FlyingText ft = pool.Find(t => t != null && !t.gameObject.activeSelf);
		if (ft == null) {
			ft = Instantiate(coinTextPrefab, transform);
			pool.Add(ft);
		}
		ft.gameObject.SetActive(true);
		ft.transform.position = position;
		ft.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		ft.text.Text = "+" + worth;
		ft.points = 0;
		ft.Animate();
		return ft;
	}

	public void Despawn (Transform t) {
		t.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		t.gameObject.SetActive(false);
	}
}
