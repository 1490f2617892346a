/*
 * Each frame it shows the shot clock truncated to whole seconds, so 7.9 reads "7s".
 */
using UnityEngine;

public class ShotClockUI : SingletonScript<ShotClockUI>
{
	public TextMesh textMesh;
	
	void LateUpdate()
	{
		int shotClock = (int)SingletonScript<CourtManager>.i.ShotClock;
		textMesh.text = shotClock.ToString("n0")+"s";
	}
	
	public void Hide()
	{
		Utilityx.SetVisibility(transform, false);
	}
}
