/*
 * Writes the court's game clock into a text label every frame while shown: as m:ss from one
 * minute, as whole seconds from ten seconds, and with tenths below ten seconds.
 */
using UnityEngine;

public class ClockUI : SingletonScript<ClockUI> {
	
	public CCText textMesh;

	private bool visible;
	
	void LateUpdate() {
		
		if (!visible) {
			return;
		}

		int time = (int)SingletonScript<CourtManager>.i.GameClock;
		int minutes = 0;
		// Example: a clock of 75.4 truncates to 75, and the loop leaves minutes 1 and time 15,
		// which shows "1:15".
		while (time >= 60) {
			time -= 60;
			minutes++;
		}

		if (minutes >= 1) {
			textMesh.Text = minutes.ToString("n0") + ":" + time.ToString("00");
		}
		else if (SingletonScript<CourtManager>.i.GameClock >= 10f) {
			textMesh.Text = time.ToString() + "s";
		}
		else {
			textMesh.Text = SingletonScript<CourtManager>.i.GameClock.ToString("0.0") + "s";
		}
	}
	
	public void Show() {
		Utilityx.SetVisibility(transform, true);
		visible = true;
	}
	
	public void Hide() {
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
}
