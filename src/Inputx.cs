using UnityEngine;

/// <summary>
/// Touches, or the mouse where there are none, read the same way.
/// </summary>
public static class Inputx {

	static bool Held (Touch t) {
		return t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
	}

	public static bool InputDown () {
		return InputDownCount() > 0;
	}

	public static int InputDownCount () {
		if (Input.touchCount > 0) {
			int count = 0;
			foreach (Touch t in Input.touches) {
				if (Held(t)) {
					count++;
				}
			}
			return count;
		}
		return Input.GetMouseButton(0) ? 1 : 0;
	}

	/// <summary>
	/// True on the frame the touch at index began.
	/// </summary>
	public static bool InputDownStart (int index) {
		if (Input.touchCount > 0) {
			return index < Input.touchCount && Input.touches[index].phase == TouchPhase.Began;
		}
		return index == 0 && Input.GetMouseButtonDown(0);
	}

	public static Vector3 InputPosition (int index = 0) {
		if (Input.touchCount > index) {
			return Input.touches[index].position;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// True when some held touch lies outside rect.
	/// </summary>
	public static bool InputDownNotInRect (Rect rect) {
		if (Input.touchCount > 0) {
			foreach (Touch t in Input.touches) {
				if (Held(t) && !rect.Contains(t.position)) {
					return true;
				}
			}
			return false;
		}
		return Input.GetMouseButton(0) && !rect.Contains(Input.mousePosition);
	}
}
