/*
 * Shows the active powerup's name and icon with a pop-in that leaves depth unscaled. Hide either
 * hides at once or fades the text to transparent and the icon to black over one second, then hides
 * after 1.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class PowerupUI : SingletonScript<PowerupUI>
{
	public CCText textMesh;
	public Transform iconTransform;
	
	private bool visible;

	public bool Visible
	{
		get
		{
			return visible;	
		}
	}

	public void Show(Powerup pu)
	{
		textMesh.Text = pu.Name;
		
		// Colors are reset to white because an earlier fade may have left them transparent or
		// black.
		Utilityx.SetColor(textMesh.transform, Color.white);
		Utilityx.SetColor(iconTransform, Color.white);
		
		BerpIn berp = BerpIn.BerpInTransform(transform, 0.45f, 1.4f);
		berp.scaleZ = false;
		
		Utilityx.SetVisibility(transform, true);
	
		visible = true;
	}
	
	public void Hide(bool immediately = false)
	{
		if (immediately)
		{
			Utilityx.SetVisibility(transform, false);
			visible = false;
		}
		else
		{			
			StartCoroutine("HideHelper");
		}
	}
	
	IEnumerator HideHelper()
	{
		FadeColor.FadeChildren(textMesh.transform, 1.0f, Color.white, Colorx.transparentWhite, 0f);		
		FadeColor.FadeChildren(iconTransform, 1.0f, Color.white, Color.black, 0f);	
		
		yield return new WaitForSeconds(1.2f);

		Utilityx.SetVisibility(transform, false);
		
		visible = false;
	}
}
