/*
 * Drives one hoop's reactions. Torque sways the rim on scores and misses, a timed animation bends
 * it for dunks, and flame emitters with a looping sound burn for a set time after a score. A
 * colour fade also flashes a glow. While enabled it listens to game, title, shot and despawn
 * events: each shot adds the ball to the net cloth's colliders, and a new game or title launch
 * rebuilds broken glass and shuts off the flames. Rim and backboard reference points are found by
 * child name and cached on first request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Basket : MonoBehaviour
{
	public Collider scoreCollider;
	public Collider[] rimColliders;
	public Collider backboardCollider;
	public Rigidbody bendRigidbody;
	public Cloth netCloth;
	public Transform basketGlow;
	public Transform flamesEmitter;
	public Transform flamesEmitter2;
	public Light flamesLight;
	public AudioClip flamingClip;
	public AudioCrumbs dunkCrumbs;
	public Transform dunkTargetTransform;
	public Transform leftHandDunkTargetTransform;
	public Transform rightHandDunkTargetTransform;
	public float dunkOffset = -2.2f;

	private HingeJoint hingeJointChild;
	/// <summary>
	/// Vector3.one marks a position not yet looked up, so a reference point really lying at (1,1,1)
	/// would be searched for again on every call.
	/// </summary>
	private Vector3 rimCenterPos = Vector3.one;
	private Vector3 rimEdgePos = Vector3.one;
	private Vector3 backboardCenterPos = Vector3.one;

	private Quaternion startRimRot;
	private BackboardGlass backboardGlass;
	public BackboardGlass BackboardGlass { get { return backboardGlass; } }
	private bool rimFlamesActive;
	private bool backboardFlamesActive;

	private void Awake()
	{
		// Takes the first BackboardGlass found under this object; if there is none, backboardGlass
		// stays null and Break does nothing.
		if (Utilityx.GetComponentsInChildrenFrom<BackboardGlass>(gameObject).Length > 0) {
			backboardGlass = Utilityx.GetComponentsInChildrenFrom<BackboardGlass>(gameObject)[0];
		}

		if (flamesEmitter) {
			Utilityx.EmitRecursively(flamesEmitter, false);
		}

		if (flamesEmitter2) {
			Utilityx.EmitRecursively(flamesEmitter2, false);
		}

		// A HingeJoint must exist among the children, and its rest rotation is saved so BendHelper
		// can bend relative to it.
		hingeJointChild = GetComponentInChildren<HingeJoint>();
		startRimRot = hingeJointChild.transform.localRotation;
	}

	private void OnEnable()
	{
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
		GameManager.newGameEvent += newGameEvent;
		CourtManager.shootEvent += shootEvent;
		BallManager.onDespawnBall += onDespawnBall;
	}
	
	private void OnDisable()
	{
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
		GameManager.newGameEvent -= newGameEvent;
		CourtManager.shootEvent -= shootEvent;
		BallManager.onDespawnBall -= onDespawnBall;
	}

	private void Start()
	{
		if (basketGlow) {
			basketGlow.gameObject.SetActive(false);
		}
	}
	
	public void ScoreSway(bool extendedBurn, bool isDunk)
	{
		Sway(10.0f);

		StartCoroutine(FlameHelper(extendedBurn, isDunk));
	}

	private IEnumerator FlameHelper(bool extendedBurn, bool isDunk)
	{
		RimFlames(true);

		// A normal score burns for 0.8 s and an extended one for 1.2 s, while a dunk burns for 3.2
		// s whatever extendedBurn says.
		float burnTime = extendedBurn ? 1.2f : 0.8f;
		if (isDunk) { burnTime = 3.2f; }
		yield return new WaitForSeconds(burnTime);

		RimFlames(false);
	}

	public void MissSway()
	{
		Sway(8.0f);
	}

	public void Sway(float value)
	{
		// Torque about world forward tips the rim, with scores pushing at 10 and misses at 8.
		bendRigidbody.AddTorque(Vector3.forward * value);
	}

	public void DunkBend()
	{
		StartCoroutine(BendHelper());
		dunkCrumbs.Play();
	}
	
	public void Break()
	{
		if(backboardGlass)
			backboardGlass.Break();
	}

	private IEnumerator BendHelper()
	{
		float timer = 0.0f;
		float length = 0.5f;
		while(timer < length){
			// Over 0.5 s the rim turns from 0 to -12 degrees about the hinge axis, applied on top
			// of the saved rest rotation rather than accumulating.
			bendRigidbody.transform.localRotation = Quaternion.Euler(hingeJointChild.axis * Mathf.Lerp(0.0f, -12.0f, timer / length)) * startRimRot;
			timer += Time.deltaTime;
			yield return null;
		}
	}

	public void RimFlames(bool enabled)
	{
		// Repeated calls with the same state do nothing, so the flaming clip is not restarted
		// mid-burn.
		if (rimFlamesActive == enabled) { return; }
		if (flamesEmitter) {
			Utilityx.EmitRecursively(flamesEmitter, enabled);

			if (enabled) {
				GetComponent<AudioSource>().clip = flamingClip;
				GetComponent<AudioSource>().Play();
			}
			else {
				// The shared AudioSource keeps playing while backboard flames still need it.
				if (!backboardFlamesActive) {
					GetComponent<AudioSource>().Stop();
				}
			}
		}
		rimFlamesActive = enabled;
	}
	
	private void StopFlames()
	{
		if (flamesEmitter){
			Utilityx.EmitRecursively(flamesEmitter, false);
		}

		if (flamesEmitter2) {
			Utilityx.EmitRecursively(flamesEmitter2, false);
		}

		flamesLight.enabled = false;
		
		GetComponent<AudioSource>().Stop();
	}
	
	private void shootEvent(Player player, Ball ball, ShotType shotType)
	{
		// Always add ball as cloth collider
		if (netCloth != null && ball != null) {
			// The net's sphere colliders are copied, extended with the shot ball's main collider,
			// then pruned of pairs whose two colliders both compare null, such as those of
			// destroyed balls.
			List<ClothSphereColliderPair> sphereColList = new List<ClothSphereColliderPair>(netCloth.sphereColliders);
			sphereColList.Add(new ClothSphereColliderPair(ball.MainCollider));
			sphereColList.RemoveAll((ClothSphereColliderPair a) => { return a.first == null && a.second == null; });
			netCloth.sphereColliders = sphereColList.ToArray();
		}
	}
	
	private void onDespawnBall(Ball ball)
	{
	}

	public void GlowEffect()
	{
		if (basketGlow) {
			StartCoroutine(GlowHelper());
		}
	}

	private IEnumerator GlowHelper()
	{
		float timer = 0.0f;
		float length = 0.3f;
		// Fades the glow in over 0.3 s, holds it for 0.5 s, fades it out over 0.3 s, then hides it
		// again.
		basketGlow.gameObject.SetActive(true);
		Color glowColor = Colorx.Hex("FFB000");

		while (timer < length) {
			basketGlow.GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(Color.black, glowColor, timer / length));
			timer += Time.deltaTime;
			yield return null;
		}

		timer = 0.0f;
		while (timer < 0.5f) {
			// Scaled time, as the fades around it, so at timeScale 0.5 the hold lasts 1 s.
			timer += Time.deltaTime;
			yield return null;
		}

		timer = 0.0f;
		while (timer < length) {
			basketGlow.GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(glowColor, Color.black, timer / length));
			timer += Time.deltaTime;
			yield return null;
		}

		basketGlow.gameObject.SetActive(false);
	}

	public void ScoreEffect()
	{
	}

	public static Basket BasketForActiveTeam()
	{
		Ball ball = BallManager.i.MainBall;
		// Returns null when the main ball has no owner; otherwise returns the basket that owner
		// shoots at.
		if (ball.Owner == null) { return null; }
		return ball.Owner.TargetBasket;
	}

	public float CourtSide()
	{
		// Positive x gives 1, while zero or negative x gives -1.
		return transform.position.x > 0.0f ? 1.0f : -1.0f;
	}

	public Vector3 RimCenterPosition()
	{
		if (rimCenterPos == Vector3.one) {
			rimCenterPos = Utilityx.FindTransform(transform, "Rim Center").position;
		}
		return rimCenterPos;
	}
	
	public Vector3 RimEdgePosition()
	{
		if (rimEdgePos == Vector3.one) {
			rimEdgePos = Utilityx.FindTransform(transform, "Rim Edge").position;
		}
		return rimEdgePos;
	}

	public Vector3 BackboardCenterPosition()
	{
		if (backboardCenterPos == Vector3.one) {
			backboardCenterPos = Utilityx.FindTransform(transform, "Backboard Center").position;
		}
		return backboardCenterPos;
	}
	
	public Transform LeftHandTarget()
	{
		return leftHandDunkTargetTransform;
	}

	public Transform RightHandTarget()
	{
		return rightHandDunkTargetTransform;
	}

	private void newGameEvent(GameType gameType)
	{
		if (backboardGlass != null && backboardGlass.Broken) {
			backboardGlass.Rebuild();
		}
		StopFlames();
	}

	private void titleLaunchedEvent()
	{
		if (backboardGlass != null && backboardGlass.Broken) {
			backboardGlass.Rebuild();
		}
		StopFlames();
	}
}
