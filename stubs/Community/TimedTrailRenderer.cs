// Stand-in for the community TimedTrailRenderer script: a trail component whose state the ball sets; nothing is drawn.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
	public bool emit = true;
	public Renderer mainRenderer;
	public int points;

	void Update() { if (emit) points++; }
	public void Clear() { points = 0; }
}
