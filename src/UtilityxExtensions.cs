/*
 * Extension methods that forward each call unchanged to the matching static method of Utilityx, so
 * trans.SetLayer(8) does the same as Utilityx.SetLayer(trans, 8). Nothing is added or checked
 * here, so null input behaves exactly as it does in Utilityx.
 */
using UnityEngine;

/// <summary>
/// Utilityx's helpers called as methods of the transform or object they work on.
/// </summary>
public static class UtilityxExtensions {

	public static void SetVisibility (this Transform trans, bool enabled) {
		Utilityx.SetVisibility(trans, enabled);
	}

	public static void SetLayer (this Transform trans, int layer) {
		Utilityx.SetLayer(trans, layer);
	}

	public static void SetColor (this Transform trans, Color color) {
		Utilityx.SetColor(trans, color);
	}

	public static int ActiveChildCount (this Transform trans) {
		return Utilityx.ActiveChildCount(trans);
	}

	public static T ReplaceComponent<T> (this GameObject g) where T : Component {
		return Utilityx.ReplaceComponent<T>(g);
	}

	public static T GetComponentUpwardsFrom<T> (this GameObject g) where T : Component {
		return Utilityx.GetComponentUpwardsFrom<T>(g);
	}
}
