/*
 * Base asset for text modifiers; UpdateAllCCText refreshes every CCText that uses this modifier.
 */
using UnityEngine;

public abstract class CCTextModifier : ScriptableObject
{
	public abstract void Modify(CCText text);
	
	public void UpdateAllCCText()
	{
		foreach(CCText text in FindObjectsOfType(typeof(CCText)))
		{
			if(text.Modifier == this)
				text.UpdateText();
		}
	}
}
