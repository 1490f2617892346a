using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the flying pop-up texts from a pool and takes them back: a coin's worth, a basket's points
/// (the score board counts them when they land) and, for the main player's missed jump shot, what
/// was wrong with the release. Miss hints are a setting saved in PlayerPrefs, on at first.
/// </summary>
public class FlyingTextManager : SingletonScript<FlyingTextManager> {
	public FlyingText coinTextPrefab;
	public FlyingText scoreTextPrefab;

	private List<FlyingText> pool = new List<FlyingText>();

	void OnEnable () {
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
	}

	void OnDisable () {
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
	}

	// A basket from the other copy of a match comes without its ball. This copy's replay of that
	// shot scores nothing (Ball.Score), so it shows no pop-up.
	void scoreEvent (Player player, Ball ball, int points, ShotType shotType) {
		if (points <= 0) return;
		FlyingText ft = Spawn(scoreTextPrefab, ball != null ? ball.transform.position : player.transform.position, "+" + points);
		ft.points = points;
		ft.teamNum = player != null ? player.TeamNum : 0;
		ft.Animate();
	}

	void missEvent (Player player, Ball ball, int points, ShotType shotType) {
		if (ShowMissHints && shotType == ShotType.Jump && ball != null && player != null && player == Controller.i.MainPlayer) {
			Spawn(scoreTextPrefab, ball.transform.position, Controller.i.LastShotSaying).Animate();
		}
	}

	public bool ShowMissHints {
		get { return PlayerPrefs.GetInt("ShowMissHints", 1) == 1; }
	}

	public void SetMissHints (bool show) {
		PlayerPrefs.SetInt("ShowMissHints", show ? 1 : 0);
	}

	public FlyingText CreateCoinText (Vector3 position, int worth) {
		FlyingText ft = Spawn(coinTextPrefab, position, "+" + worth);
		ft.Animate();
		return ft;
	}

	FlyingText Spawn (FlyingText prefab, Vector3 position, string text) {
		FlyingText ft = pool.Find(t => t != null && !t.gameObject.activeSelf && t.name == prefab.name);
		if (ft == null) {
			ft = Instantiate(prefab, transform);
			ft.name = prefab.name;
			pool.Add(ft);
		}
		ft.gameObject.SetActive(true);
		ft.transform.position = position;
		ft.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		ft.text.Text = text;
		ft.points = 0;
		return ft;
	}

	/// <summary>
	/// Texts still up when a level loads go with the old level.
	/// </summary>
	public override void OnLevelWasLoaded () {
		base.OnLevelWasLoaded();
		foreach (FlyingText ft in pool) {
			if (ft != null && ft.gameObject.activeSelf) {
				ft.StopAllCoroutines();
				Despawn(ft.transform);
			}
		}
	}

	public void Despawn (Transform t) {
		t.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		t.gameObject.SetActive(false);
	}
}
