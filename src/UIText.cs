/*
 * Holds the string and copies it to the TextMesh in LateUpdate only after it changed, so several
 * sets in one frame update the mesh once.
 */
using UnityEngine;

public class UIText : MonoBehaviour {

	TextMesh textMesh;
	private string text;
	public string Text {
		get {
			return text;
		}
		set {
			if (value != text) {
				text = value;
				textDirty = true;
			}
		}
	}

	/// <summary>
	/// Starts true so the first LateUpdate writes the current value.
	/// </summary>
	private bool textDirty = true;

	void Start () {
		textMesh = GetComponent<TextMesh>();
	}

	void LateUpdate () {
		if (textDirty) {
			textMesh.text = text;
			textDirty = false;
		}
	}

	public void Show () {
		GetComponent<Renderer>().enabled = true;
	}

	public void Hide () {
		GetComponent<Renderer>().enabled = false;
	}

}
