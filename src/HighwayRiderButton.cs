/*
 * Opens the Highway Rider store page and records an analytics event when pressed.
 */
using UnityEngine;

public class HighwayRiderButton : MonoBehaviour
{	
	private void ButtonPressed()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lansazo.highwayrider&hl=en");

        AnalyticsManager.TrackEvent("Highway Rider");
	}
}
