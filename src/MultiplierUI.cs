/*
 * Shows the current score multiplier as text such as "3x". Setting Multiplier to 2 or more shows
 * it with a pop-in, and setting it back to 1 while shown fades it out and then hides it.
 */
using UnityEngine;
using System.Collections;

public class MultiplierUI : SingletonScript<MultiplierUI>
{
	public CCText textMesh;
	
	private int multiplier = 1;
	
	private bool visible;
	
	public int Multiplier
	{
		get
		{
			return multiplier;	
		}
		set
		{
			multiplier = value;
			
			if (multiplier == 1 && visible)
			{
				StartCoroutine("HideHelper");
			}
			else if (multiplier >= 2)
			{
				Show();
				
				textMesh.Text = multiplier+"x";
			}
		}
	}
	
	public void Show()
	{
		visible = true;
		if (multiplier > 1)
		{			
			Utilityx.SetVisibility(transform, true);
			
			BerpIn.BerpInTransform(transform, 0.3f, 0.01f);
		}
	}
	
	public void Hide()
	{
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
	
	IEnumerator HideHelper()
	{
		if (!visible)
			yield break;
		
		FadeOut.FadeOutChildren(transform, 0.3f, 0.2f);
		
		yield return new WaitForSeconds(0.3f);
		
		Hide();
	}
}
