using UnityEngine;

/// <summary>
/// HORSE mode: as the other modes do, a new game starts from a cleared court clock.
/// </summary>
public class HORSEGameManager : SingletonScript<HORSEGameManager> {

	public void NewGame (GameType gameType) {
		SingletonScript<CourtManager>.i.ResetGameClock();
	}
}
