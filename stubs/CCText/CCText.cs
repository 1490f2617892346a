// Stand-in for Catlike Coding's text component (CCText) and its font (CCFont): the text it holds is what it shows.
using System;
using UnityEngine;

public class CCFont : ScriptableObject { }

public class CCText : MonoBehaviour
{
	// Every change of shown text, for the host to print what the screen says.
	public static event Action<CCText> TextChanged;

	string text = "";
	public CCFont Font;
	public CCTextModifier Modifier;

	public string Text {
		get { return text; }
		set {
			if (text == value) return;
			text = value ?? "";
			UpdateText();
		}
	}

	// Applies the modifier, if any, and reports the shown text.
	public void UpdateText() {
		if (Modifier != null) Modifier.Modify(this);
		if (TextChanged != null) TextChanged(this);
	}
}
