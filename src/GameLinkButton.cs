using UnityEngine;

public class GameLinkButton : MonoBehaviour
{	
	/// <summary>
	/// The button's message (UIButton.messageName "ButtonPressed") calls this by name, so the name
	/// must stay.
	/// </summary>
	private void ButtonPressed()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lansazo.ballerlegends");

        AnalyticsManager.TrackEvent("Baller Legends");
	}
}
