/*
 * Base for store screens, adding a page count that ShoesScreen sets on show.
 */
using UnityEngine;

public class StoreScreen : UIScreen {
	public int pageCount;
}
