/*
 * Eases the camera toward the position and facing of the standardPos transform on every physics
 * step.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ThirdPersonCamera : MonoBehaviour {

  public Transform standardPos, lookAtPos;
  public float smooth = 3.0f;

  void Start () {
  }

  void FixedUpdate () {
    // Each step covers deltaTime × smooth of the remaining gap, so a 0.02-second step closes 0.02
    // × 3 = 6% of it and never overshoots.
    transform.position = Vector3.Lerp(transform.position, standardPos.position, Time.deltaTime * smooth);
    transform.forward = Vector3.Lerp(transform.forward, standardPos.forward, Time.deltaTime * smooth);

  }
}
