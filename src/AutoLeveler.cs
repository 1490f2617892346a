/*
 * Declares an empty component that runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoLeveler : MonoBehaviour {
}
