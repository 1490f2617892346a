using UnityEngine;

public class UIToggleButton : UIButton {

	public Texture2D textureAlt;
	bool toggled;
	
	public override void InputDown () {
		base.InputDown();
	}
	
	/// <summary>
	/// Toggles only on a completed tap; a drag-off release leaves the state alone, and flipping it
	/// back here puts back the texture the base class reset.
	/// </summary>
	public override void InputUp (bool finished) {
		base.InputUp(finished);
		if (!finished) {
			toggled = !toggled;
		}
		Toggle();
		
	}
	
	public void Toggle () {
		toggled = !toggled;
		if (toggled && textureAlt) {
			// Runs after the base class has reset to textures[0], so the alternate texture wins
			// while toggled.
			GetComponent<Renderer>().material.mainTexture = textureAlt;
		}
		else {
			if (textures.Length > 0) {
				GetComponent<Renderer>().material.mainTexture = textures[0];
			}
		}
	}
	
}
