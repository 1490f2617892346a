/*
 * Draws a predicted throw arc with a LineRenderer and launches balls along it. Each frame, Update
 * plots a parabola from the start point up to the apogee point. While the arc is shown, the
 * InputHelper coroutine lets a drag move the sway transform inside a box set by the apogee ranges,
 * measured from the start. Releasing the touch calls Shoot, which spawns a ball and gives it the
 * same launch velocity the plot uses. Show and Hide switch visibility and start or stop that
 * coroutine by name.
 */
using System.Collections;
using UnityEngine;

public class ArcUI : SingletonScript<ArcUI> {

	public Transform startTransform;
	public Transform swayTransform;
	public Transform apogeeTransform;
	public Collider touchCollider;
	
	public AudioCrumb throwCrumb;
	
	private bool visible = false;
	public bool Visible {
		get { return visible; }
	}
	
	private LineRenderer lineRenderer;
	public float sections = 25;
	private Vector3 startPos;
	
	/// <summary>
	/// Offsets from the start point that bound the dragged sway point: 4 to 20 units along x and
	/// 3.5 to 11.5 units upward.
	/// </summary>
	private Rangef apogeeXRange = new Rangef(4.0f, 20.0f);
	private Rangef apogeeYRange = new Rangef(3.5f, 11.5f);
	
	/// <summary>
	/// Holds the magnitude of the scene gravity, set in Start, and is used as a positive downward
	/// acceleration in the arc formulas.
	/// </summary>
	private float gravity = 1.0f;
	
	
	private void OnEnable() {
	}
	
	private void OnDisable() {
	}
	
	// Use this for initialization
	private void Start () {
		gravity = Mathf.Abs(Physics.gravity.y);
		
		lineRenderer = GetComponent<LineRenderer>();
		// Uses 60% of sections as the point count, so 25 sections give 15 points. Plot fills the
		// same count, so the two expressions must stay in step.
		lineRenderer.SetVertexCount((int)(sections*0.6f));
		startPos = startTransform.position;
		
		// Hide returns early unless visible is true, so it is forced on here to make the immediate
		// hide take effect.
		visible = true;
		Hide(true);
	}
	
	// Update is called once per frame
	private void Update () {
		Plot(startTransform.position, apogeeTransform.position);
	}
	
	private IEnumerator InputHelper() {
		
		// Waits for any touch already held when the coroutine starts to be released, so it does
		// not turn into a drag or a throw.
		while (Inputx.InputDown()) {
			yield return null;
		}
		
		while (true) {
			Vector3 lastTouchPos = Vector3.zero;
		
			while (!Inputx.InputDown()) {
				yield return null;
			}
			
			while (Inputx.InputDown()) {
				// Vector3.zero marks the first frame of a touch, so the first sample gives a zero
				// offset instead of a jump.
				if (lastTouchPos == Vector3.zero) {
					lastTouchPos = Inputx.InputPosition(0);
				}
			
				Vector3 offset = Inputx.InputPosition(0)-lastTouchPos;
				
				// Turns the pixel movement into a fraction of the screen, scaled by 16. A drag
				// across the full screen width moves the point 16 units in x.
				offset = new Vector3(offset.x/Screen.width, offset.y/Screen.height, 0)*16.0f;
				Vector3 newPos = swayTransform.position+offset;
				
				newPos.x = Mathf.Clamp(newPos.x, startTransform.position.x+apogeeXRange.min, startTransform.position.x+apogeeXRange.max);
				newPos.y = Mathf.Clamp(newPos.y, startTransform.position.y+apogeeYRange.min, startTransform.position.y+apogeeYRange.max);
				newPos.z = startTransform.position.z;
				swayTransform.position = newPos;
				
				lastTouchPos = Inputx.InputPosition(0);
				yield return null;
			}
			
			if (Visible) {
				Shoot();
			}
			
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public void Shoot() {
		
		throwCrumb.Play();

		Ball newBall = SingletonScript<BallManager>.i.CreateBall(startTransform.position);
		
		var plotDelta = apogeeTransform.position-startTransform.position;
		var deltaHorizontal = plotDelta;
		deltaHorizontal.y = 0.0f;
		// Gets the rise time from y = g t²/2, so t = sqrt(2y/g); y 4.9 with g 9.81 gives t ≈ 1 s.
		// The upward speed g·t then reaches zero exactly at the apogee. The apogee must be above
		// the start for the root to be real.
		var time = Mathf.Sqrt(2.0f*plotDelta.y/gravity);
		var velocity = (deltaHorizontal/time)+Vector3.up*(gravity*time);
		
		// With the default force mode, the change in speed is force/mass × the fixed step. With a
		// 0.02 s step, 50 × 0.02 = 1, so the ball leaves at the computed velocity.
		newBall.gameObject.GetComponent<Rigidbody>().AddForce(velocity*newBall.gameObject.GetComponent<Rigidbody>().mass*50.0f);
		newBall.gameObject.AddComponent<FreeThrowBall>();
	}
	
	private void Plot ( Vector3 start, Vector3 apogee ) {
		
		var plotDelta = apogee-start;
		var deltaHorizontal = plotDelta;
		deltaHorizontal.y = 0.0f;
		var time = Mathf.Sqrt(2.0f*plotDelta.y/gravity);
		var velocity = (deltaHorizontal/time)+Vector3.up*(gravity*time);
		
		var timeStep = 0.1f;
		// Samples the path every 0.1 s, so 15 points cover 1.4 s of flight.
		for (var i = 0;i<(int)(sections*0.6f);i++) {
			var t = i*timeStep;
			lineRenderer.SetPosition( i, start+velocity*t-Vector3.up*(gravity*t*t*0.5f) );
		}
	}
	
	public void Show () {
		if (visible) return;
		Plot(startTransform.position, apogeeTransform.position);
		Utilityx.SetVisibility(transform, true);
		visible = true;
		// Dragging moves the sway point and lifting the touch throws; Hide stops it by this name.
		StartCoroutine("InputHelper");
	}
	
	public void Hide ( bool immediately = false ) {
	
		if (!visible) return;
		
		StopCoroutine("InputHelper");
		
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
			Utilityx.SetCollider(transform, false);
		}
		else {
			// Fades over 0.4 s, then hides the renderers and disables the colliders.
			StartCoroutine(HideHelper());
		}
		
		visible = false;
	}
	
	private IEnumerator HideHelper () {
		FadeOut.FadeOutTransform(transform, 0.4f);

		yield return new WaitForSeconds(0.4f);
		Utilityx.SetVisibility(transform, false);
		
		Utilityx.SetCollider(transform, false);
	}
}
