using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pop-up with a title, a body and buttons named "Button 1" and "Cancel Button". SetEvent binds
/// a button to a method on a target, which is sent this dialog when the button is pressed.
/// </summary>
public class Dialog : UIScreen {
	public CCText titleText;
	public CCText bodyText;

	private Dictionary<string, KeyValuePair<GameObject, string>> events = new Dictionary<string, KeyValuePair<GameObject, string>>();

	public void SetText (string title, string body, string[] buttonLabels, string[] buttonNames) {
		titleText.Text = title;
		bodyText.Text = body;
		for (int n = 0; n < buttonNames.Length; n++) {
			Transform button = transform.Find(buttonNames[n]);
			CCText label = button.GetComponentInChildren<CCText>();
			if (label != null) {
				label.Text = buttonLabels[n];
			}
		}
	}

	public void SetEvent (string buttonName, GameObject target, string methodName) {
		events[buttonName] = new KeyValuePair<GameObject, string>(target, methodName);
		UIButton button = transform.Find(buttonName).GetComponent<UIButton>();
		button.target = gameObject;
		button.messageName = "ButtonPressed";
	}

	void ButtonPressed (UIButton button) {
		KeyValuePair<GameObject, string> binding;
		if (events.TryGetValue(button.name, out binding)) {
			binding.Key.SendMessage(binding.Value, this);
		}
	}

	public void Close () {
		Hide();
		Destroy(gameObject);
	}
}
