using UnityEngine;

/// <summary>
/// The notice shown while a match connects; it goes when the match starts or is left.
/// </summary>
public class ConnectingUI : SingletonScript<ConnectingUI> {
	public CCText text;

	void Awake () {
		Hide();
	}

	void OnEnable () {
		MultiplayerManager.leaveEvent += Hide;
		GameManager.newGameEvent += newGameEvent;
	}

	void OnDisable () {
		MultiplayerManager.leaveEvent -= Hide;
		GameManager.newGameEvent -= newGameEvent;
	}

	void newGameEvent (GameType gameType) {
		Hide();
	}

	public void Show (string message) {
		text.Text = message;
		Utilityx.SetVisibility(transform, true);
	}

	void Hide () {
		Utilityx.SetVisibility(transform, false);
	}
}
