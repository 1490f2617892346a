using UnityEngine;

/// <summary>
/// The lane shown toward the basket while a dunk is on; it goes when this copy's player dunks.
/// </summary>
public class DunkRunway : SingletonScript<DunkRunway> {

	void OnEnable () {
		CourtManager.shootEvent += shootEvent;
	}

	void OnDisable () {
		CourtManager.shootEvent -= shootEvent;
	}

	void shootEvent (Player player, Ball ball, ShotType shotType) {
		if (shotType == ShotType.Dunk && player == SingletonScript<PlayerManager>.i.MainPlayer) {
			Hide();
		}
	}

	public void Show () {
		Utilityx.SetVisibility(transform, true);
	}

	public void Hide () {
		Utilityx.SetVisibility(transform, false);
	}
}
