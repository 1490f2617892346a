/*
 * Runs a settings dialog with three on/off toggles for music, miss hints and the floating
 * joystick. Show reads each setting from its manager and paints the matching toggle. Each press
 * handler flips its setting and plays a switch sound, then repaints the toggle from the manager's
 * new state. Escape is treated like Done, which replaces the controller camera with a new instance
 * before telling TitleManager.
 */
using UnityEngine;

public class SettingsScreen : UIScreen
{
	/// <summary>
	/// Index 0 is the "on" image and index 1 the "off" image; toggles 0, 1 and 2 are music, miss
	/// hints and floating joystick.
	/// </summary>
	public Texture2D[] toggleTex;
	public Renderer[] toggles;
	public GameObject controllerCameraPrefab;
	
	public override void Show()
	{
		base.Show();
		
		UIManager.i.showDialog.Play();
		
		if ( MusicManager.i.MusicOn )
			toggles[0].material.mainTexture = toggleTex[0];
		else
			toggles[0].material.mainTexture = toggleTex[1];
		
		if ( FlyingTextManager.i.ShowMissHints )
			toggles[1].material.mainTexture = toggleTex[0];
		else
			toggles[1].material.mainTexture = toggleTex[1];
		
		if ( Controller.i.joystick.floatJoystick )
			toggles[2].material.mainTexture = toggleTex[0];
		else
			toggles[2].material.mainTexture = toggleTex[1];
	}
	
	void Update()
	{
		if ( !Visible )	return;
		
		
		if ( Input.GetKeyDown (KeyCode.Escape) ) {
			DonePressed();	//the user pressed ESC so hide the dialog box, EQUIVALENT of ok pressed
		}
	}
	
	private void MusicPressed()
	{
		MusicManager.i.Toggle();
		UIManager.i.PlaySound(UISound.Switch);
		
		// The toggle is read back from MusicManager after Toggle, so the image shows the state
		// that actually resulted, not an assumed flip.
		if ( MusicManager.i.MusicOn )
			toggles[0].material.mainTexture = toggleTex[0];
		else
			toggles[0].material.mainTexture = toggleTex[1];
	}
	
	private void MissHintsPressed()
	{
		UIManager.i.PlaySound(UISound.Switch);
		
		FlyingTextManager.i.SetMissHints( !FlyingTextManager.i.ShowMissHints );
		
		if ( FlyingTextManager.i.ShowMissHints )
			toggles[1].material.mainTexture = toggleTex[0];
		else
			toggles[1].material.mainTexture = toggleTex[1];
	}
	
	private void FloatJoystickPressed()
	{
		UIManager.i.PlaySound(UISound.Switch);
		
		Controller.i.joystick.SetFloating( !Controller.i.joystick.floatJoystick );
		
		if ( Controller.i.joystick.floatJoystick )
			toggles[2].material.mainTexture = toggleTex[0];
		else
			toggles[2].material.mainTexture = toggleTex[1];
	}

	private void PlayTutorialPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		// The settings screen is hidden by name before the tutorial level loads.
		UIScreen.Hide("Menus/Settings");
		
		TitleManager.i.LoadGameLevel(GameType.Tutorial);
	}
	
	private void DonePressed() {
		
		UIManager.i.PlaySound(UISound.MainButton);
		
		// Any existing "Controller Camera" is destroyed and a fresh prefab instance takes its
		// place, renamed so the next Done finds it under the same name.
		Destroy(GameObject.Find("Controller Camera"));
		
		GameObject newCameraGO = Instantiate(controllerCameraPrefab);

		newCameraGO.name = "Controller Camera";
		
		// SendMessage reaches any component on TitleManager's GameObject that has a DonePressed
		// method.
		TitleManager.i.gameObject.SendMessage("DonePressed");
	}
}
