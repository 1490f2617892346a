/*
 * Treats an object and its children as one screen. Show and Hide switch every child renderer and
 * call Show or Hide on each child UIButton, then notify this object's scripts with ShowScreen or
 * HideScreen. Awake hides the screen, so screens start hidden. Static helpers find a screen by
 * object name.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour {

	protected bool visible;
	public bool Visible {
		get {
			return visible;
		}
	}

	public virtual void Awake () {
		// A subclass overriding Awake skips this Hide unless it calls the base method.
		Hide ();
	}

	public virtual void Show () {
		// GetComponentsInChildren includes this object itself and skips inactive children.
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach (Renderer rend in rends) {
			rend.enabled = true;
		}
		foreach (UIButton button in buttons) {
			button.Show();
		}
		// SendMessage reaches only scripts on this object, not its children.
		gameObject.SendMessage("ShowScreen", SendMessageOptions.DontRequireReceiver);
		visible = true;
	}

	public virtual void Hide () {
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach (Renderer rend in rends) {
			rend.enabled = false;
		}
		foreach (UIButton button in buttons) {
			button.Hide();
		}
		gameObject.SendMessage("HideScreen", SendMessageOptions.DontRequireReceiver);
		visible = false;
	}

	/// <summary>
	/// Returns the screen, or null when the object or its UIScreen is missing; either case is
	/// logged.
	/// </summary>
	public static UIScreen Show (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			UIScreen s = g.GetComponent<UIScreen>();
			if (s) {
				s.Show();
			}
			else
			{
				Debug.Log("Couldn't find screen component on: " + name);	
			}
			return s;
		}
		else
		{
			Debug.Log("Couldn't find screen named: " + name);
			return null;
		}
	}

	public static void Hide (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			UIScreen s = g.GetComponent<UIScreen>();
			if (s) {
				s.Hide();
			}
			else
			{
				Debug.Log("Couldn't find screen component on: " + name);	
			}
		}
		else
		{
			Debug.Log("Couldn't find screen named: " + name);
		}
	}

	public static UIScreen Find (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			return g.GetComponent<UIScreen>();
		}
		else
		{
			Debug.Log("Couldn't find screen named: " + name);
			return null;
		}
	}

}
