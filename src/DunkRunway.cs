using UnityEngine;

/// <summary>
/// The lane shown toward the basket while a dunk is on.
/// </summary>
public class DunkRunway : SingletonScript<DunkRunway> {

	public void Show () {
		Utilityx.SetVisibility(transform, true);
	}

	public void Hide () {
		Utilityx.SetVisibility(transform, false);
	}
}
