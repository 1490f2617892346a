using UnityEngine;

public class GameLinkButton : MonoBehaviour
{	
	/// <summary>
	/// No shown code calls this directly. It is reached by name through Unity messaging, so the
	/// name must stay.
	/// </summary>
	private void ButtonPressed()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lansazo.ballerlegends");

        AnalyticsManager.TrackEvent("Baller Legends");
	}
}
