// Stand-in for Prime31's Etcetera plug-in (namespace Prime31): a native alert is printed, and the host may answer it
// with a button's label.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		internal static void Clicked(string label) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(label); }
	}

	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string button) { showAlert(title, message, button, null); }
		static string[] buttons = new string[0];
		public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
			Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + (negativeButton == null ? "" : "|" + negativeButton) + "]");
			buttons = new[] { positiveButton, negativeButton };
		}
		// The host presses a button of the alert shown; with no such button showing, nothing happens.
		public static void Answer(string label) {
			if (Array.IndexOf(buttons, label) < 0) { Debug.Log("Alert: no " + label + " button shows"); return; }
			buttons = new string[0];
			Engine.Post(() => EtceteraAndroidManager.Clicked(label));
		}
	}
}
