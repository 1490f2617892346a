/*
 * Declares no members, so this component adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class DunkSpot : MonoBehaviour {
}
