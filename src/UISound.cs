/// <summary>
/// Named interface sounds: button, switch and swipe variants.
/// </summary>
public enum UISound {
	MainButton,
	AltButton,
	Switch,
	Swipe,
	SwipeAlt
}
