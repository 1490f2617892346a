/*
 * A coin store screen that turns off the renderers of its three coin labels each time it is shown.
 */
using UnityEngine;

public class CoinScreen : StoreScreen {

	public CCText coinText1;
	public CCText coinText2;
	public CCText coinText3;

	public override void Show () {
		base.Show ();

		coinText1.GetComponent<Renderer>().enabled = false;
		coinText2.GetComponent<Renderer>().enabled = false;
		coinText3.GetComponent<Renderer>().enabled = false;
	}
}
