/*
 * Runs a pooled basketball that moves between Free, Holding, Passing, Shooting and Dying states,
 * and each state decides what moves it: the Rigidbody when free or shot, the owner's ball
 * transform when held, and scripted curves during a pass. Players and managers call Follow, Pass,
 * Shoot, Dunk, Stolen, Block and Free to change state. Trigger and collision callbacks end shots
 * through Score or Miss and play sounds. OnSpawned and OnDespawned reset physics, colliders and
 * trails so the ball can be reused, and PutOnRack and GrabFromRack park and release rack balls.
 * Each frame, LateUpdate runs the pass motion, dribble sounds, ground rescue, velocity clamp and
 * court shadow.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour
{

	public AudioCrumb stolenCrumb;

	public Transform shadowTransform;

	[Header("Particles")]
	public Transform particles;
	public ParticleSystem[] particleEmitters; // particles and trails as well
	public Light flameLight;
	public TimedTrailRenderer trailRenderer;

	[Header("Renderers")]
	public Renderer mainRenderer;
	public Renderer outlineShadowRenderer;
	public ShootoutBall shootoutBall;

	public Transform outerGlowTransform;
	public AudioClip[] bounceClips;

	/// <summary>
	/// Player holding the ball, or null. Follow sets it, and Free and OnSpawned clear it; Follow
	/// and Free call DropBall on the previous holder first.
	/// </summary>
	private Player owner;
	public State state = State.Free;

	/// <summary>
	/// Points for the current shot. ShootHelper keeps the larger of this and the court's
	/// calculation, so a value stored earlier by GetShotWorth is never lowered. Only OnSpawned
	/// resets it to zero.
	/// </summary>
	private int shotWorth = 0;
	private ShotType shotType = ShotType.Regular;
	private bool shotWillScore = false;
	private Basket shotBasket;

	public int id = 1000;

	private Color startColor;

	private Vector3 lastPos;
	/// <summary>
	/// Fractional dribble animation phase from the previous frame, used to detect when the phase
	/// crosses 0.5.
	/// </summary>
	private float lastAnimationTime = 0f;

	/// <summary>
	/// Seconds into the current pass, counted up to passTimeOfImpact, which Pass sets to 0.55.
	/// </summary>
	private float passTime;
	private float passTimeOfImpact;
	private bool receivedPass = false;
	private Vector3 passStartPos;
	private Vector3 passTargetPos;

	private SphereCollider triggerCollider;
	private SphereCollider mainCollider;

	private float timeSinceShotStarted = 0f;

	/// <summary>
	/// Set by ShootHelper; Score uses it to pick the backboard or the net clip.
	/// </summary>
	private bool willHitBackboard = false;

	private bool canPickUp = true;
	public bool CanPickUp {
		get {
			return canPickUp;
		}
		set {
			canPickUp = value;
		}
	}

	private AnimationCurve dribbleAnimationCurve;
	private AnimationCurve passHeightCurve;
	private AnimationCurve passSpeedCurve;

	public Player Owner {
		get {
			return owner;
		}
	}

	public int ShotWorth {
		get {
			return shotWorth;
		}
	}

	public ShotType ShotType {
		get {
			return shotType;
		}
	}

	public bool ShotWillScore {
		get {
			return shotWillScore;
		}
	}

	public Basket TargetBasket {
		get {
			return shotBasket;
		}
	}

	public bool ReceivedPass {
		get {
			return receivedPass;
		}
	}

	public SphereCollider TriggerCollider {
		get {
			return triggerCollider;
		}
	}

	public SphereCollider MainCollider {
		get {
			return mainCollider;
		}
	}

	private Rigidbody rb;
	public Rigidbody Rigidbody {
		get {
			return rb;
		}
	}

	private Renderer shadowRenderer;
	private Renderer outerGlowRenderer;

	/// <summary>
	/// Impacts at or below 2 make no sound; between 2 and 20 the volume ramps, clamped to 0.8–1.
	/// </summary>
	private Rangef collisionSoundRamp = new Rangef(2f, 20f);

	/// <summary>
	/// The shadow's alpha goes from 0.15 at ground level to 0.23 at a height of 12.
	/// </summary>
	private Color darkShadow = new Color(0f, 0f, 0f, .15f);
	private Color lightShadow = new Color(0f, 0f, 0f, .23f);

	private void Awake()
	{

		shootoutBall = GetComponent<ShootoutBall>();
		rb = GetComponent<Rigidbody>();

		// Sorts each child SphereCollider by isTrigger; if there are several of one kind, the last
		// one found is kept.
		foreach(SphereCollider col in GetComponentsInChildren<SphereCollider>())
		{
			if(col.isTrigger)
				triggerCollider = col;
			else
				mainCollider = col;
		}

		// Reads the AnimationManager singleton, so that manager must exist before this Awake runs.
		dribbleAnimationCurve = AnimationManager.i.dribbleAnimationCurve;
		passHeightCurve = AnimationManager.i.passHeightCurve;
		passSpeedCurve = AnimationManager.i.passSpeedCurve;

		// An empty per-ball clip list falls back to the shared BallManager clips.
		if(bounceClips.Length == 0)
			bounceClips = BallManager.i.bounceClips;

		// On quality levels 0 and 1 the shader is swapped to Unlit/Texture, except for id 1013.
		// Reading .material creates a per-renderer material instance.
		if(QualitySettings.GetQualityLevel() <= 1 && mainRenderer != null && id != 1013)
			mainRenderer.material.shader = Shader.Find("Unlit/Texture");

		shadowRenderer = shadowTransform.GetComponent<Renderer>();
		if(outerGlowTransform)
			outerGlowRenderer = outerGlowTransform.GetComponent<Renderer>();
	}

	/// <summary>
	/// Returns the ball to a free, pickable, physics-driven state with no owner and cleared shot
	/// and bounce timers.
	/// </summary>
	private void OnSpawned()
	{
		enabled = true;
		transform.SetLayer(LayerMask.NameToLayer("Objects"));
		shadowTransform.gameObject.layer = LayerMask.NameToLayer("Default");
		rb.detectCollisions = true;
		triggerCollider.enabled = mainCollider.enabled = true;

		if(outerGlowTransform)
			outerGlowRenderer.enabled = false;

		state = State.Free;
		owner = null;

		// Collisions with both baskets start ignored. ShootHelper turns them back on only for the
		// target basket, and only on shots meant to miss.
		BallManager.i.IgnoreBasketCollisions(this, CourtManager.i.LeftBasket, true);
		BallManager.i.IgnoreBasketCollisions(this, CourtManager.i.RightBasket, true);

		canPickUp = true;
		shootoutBall.enabled = false;
		shootoutBall.Reset();

		rb.isKinematic = false;

		if(trailRenderer)
		{
			trailRenderer.mainRenderer.enabled = true;
			trailRenderer.enabled = true;
			trailRenderer.emit = false;
		}

		lastAnimationTime = 0f;
		shotWorth = 0;

		timeSinceShotStarted = 0;

		secondsSinceLastBounce = 0;
	}

	/// <summary>
	/// Freezes and hides the ball. Stopping the coroutine by name works here because Stolen and
	/// Block start it by name.
	/// </summary>
	void OnDespawned()
	{
		this.enabled = false;
		rb.detectCollisions = false;
		rb.isKinematic = true;
		triggerCollider.enabled = mainCollider.enabled = false;

		foreach(ParticleSystem ps in particleEmitters)
		{
			ps.Stop();
			ps.Clear();
		}
		StopCoroutine("DelayPlayersGrabbingBall");

		if(trailRenderer)
		{
			trailRenderer.Clear();
			if(trailRenderer.mainRenderer)
			{
				trailRenderer.mainRenderer.enabled = false;
				trailRenderer.enabled = false;
			}
		}

		// owner is not cleared here; OnSpawned clears it on reuse.
		if(owner != null)
			owner.DropBall(this);
	}

	public void PutOnRack()
	{
		// Gives each rack ball a random orientation, then makes it kinematic, collision-free,
		// shadowless, unpickable and disabled so Update and LateUpdate stop running.
		transform.localRotation = Quaternion.Euler(UnityEngine.Random.Range(-180f, 180f), UnityEngine.Random.Range(-180f, 180f), UnityEngine.Random.Range(-180f, 180f));

		if(trailRenderer)
		{
			trailRenderer.enabled = false;
			trailRenderer.emit = false;
		}

		rb.isKinematic = true;
		rb.detectCollisions = false;
		triggerCollider.enabled = false;
		mainCollider.enabled = false;
		if(outlineShadowRenderer)
			outlineShadowRenderer.enabled = false;
		shadowTransform.SetVisibility(false);
		CanPickUp = false;
		enabled = false;
	}

	/// <summary>
	/// Reverses PutOnRack and hands the ball to p.
	/// </summary>
	public void GrabFromRack(Player p)
	{
		transform.SetLayer(LayerMask.NameToLayer("Objects"));
		shadowTransform.gameObject.layer = LayerMask.NameToLayer("Default");

		// The shootout scoring component is active when there is no GameManager or in Hotspots,
		// Around The World or Shootout modes.
		if(!GameManager.Exists() || GameManager.i.HotspotsGame || GameManager.i.AroundTheWorldGame || GameManager.i.ShootoutGame)
			shootoutBall.enabled = true;


		if(trailRenderer)
		{
			trailRenderer.Clear();
			trailRenderer.enabled = true;
		}

		this.enabled = true;
		rb.isKinematic = false;
		rb.detectCollisions = true;
		triggerCollider.enabled = true;
		mainCollider.enabled = true;

		if(outlineShadowRenderer)
			outlineShadowRenderer.enabled = true;
		shadowTransform.SetVisibility(true);

		// Follow assigns ownership before Grab; DelayVisibility then skips one frame of LateUpdate
		// snapping to the hand.
		Follow(p);
		p.Grab();

		DelayVisibility();
	}

	public void StopTrail() {
		if(trailRenderer) {
			trailRenderer.Clear();
			if(trailRenderer.mainRenderer)	{
				trailRenderer.mainRenderer.enabled = false;
				trailRenderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Removes only the trail component. After that, Unity's null check makes later trail code
	/// skip.
	/// </summary>
	public void DestroyTrail() {
		if(trailRenderer) {
			
			Destroy(trailRenderer);
		}
	}

	void Update()
	{
		// Bounce debounce timer read by OnCollisionEnter.
		secondsSinceLastBounce += Time.deltaTime;
	}

	void LateUpdate()
	{
		if(state == State.Passing)
		{
			if(passTime < passTimeOfImpact)
			{
				passTime += Time.deltaTime;

				// For example, at passTime 0.275 of 0.55, percentPass is 0.5: the ball is halfway
				// horizontally, and its height follows passHeightCurve at 0.5.
				float percentPass = passTime / passTimeOfImpact;
				float percentHeightPass = passHeightCurve.Evaluate(percentPass);

				// x and z track the moving teammate each frame, while y keeps the target height
				// from when the pass started. An alley-oop aims at the teammate's ball transform
				// instead.
				passTargetPos = new Vector3(owner.Teammate.CenterPosition().x, passTargetPos.y, owner.Teammate.CenterPosition().z);

				if(owner.Teammate.State == PlayerAnimator.State.AlleyOoping) {
					passTargetPos = owner.Teammate.BallTransform.position;
				}

				// The receiver starts Catching 0.15 s before arrival so the catch animation leads
				// the ball. receivedPass stops this from repeating.
				if (passTimeOfImpact - passTime < .15f && !receivedPass) {
					if (owner.Teammate.State != PlayerAnimator.State.AlleyOoping) {
						owner.Teammate.State = PlayerAnimator.State.Catching;
					}

					receivedPass = true;
				}

				Vector3 newPos = Vector3.Lerp(passStartPos, passTargetPos, percentPass);
				newPos.y = Mathf.Lerp(passStartPos.y, passTargetPos.y, percentHeightPass);

				transform.position = newPos;
			}
			else 
			{
				// On arrival, Follow hands ownership to the teammate and calls DropBall on the
				// passer.
				state = State.Holding;
				receivedPass = false;
				SingletonScript<AudioManager>.i.PlayClipAtPosition(
					PlayerManager.i.catchClips[UnityEngine.Random.Range(0, PlayerManager.i.catchClips.Length)],
					transform.position, 1f, UnityEngine.Random.Range (.9f, 1f));
				Follow(owner.Teammate);
			}
		}

		else if(state == State.Shooting)
		{
			timeSinceShotStarted += Time.deltaTime;
		}

		else if(state == State.Holding)
		{
			if(owner != null)
			{
				if(owner.IsDribbling())
				{
					// Keeps only the fractional part of layer 1's animation time, so 3.7 becomes
					// 0.7.
					float animationTime = owner.playerAnimator.AnimationTime(1) - (float)System.Math.Floor(owner.playerAnimator.AnimationTime(1));

					bool shouldPlayClip = false;

					// Both branches need the phase to cross 0.5 from at or below: going from 0.45
					// to 0.55 plays one bounce, while wrapping from 0.9 to 0.1 plays none.
					if(!owner.IsMoving() && animationTime > .5 && lastAnimationTime <= .5)
						shouldPlayClip = true;

					if(owner.IsMoving() && animationTime > .5 && lastAnimationTime <= .5)
						shouldPlayClip = true;

					if(shouldPlayClip)
					{
						AudioClip clip = bounceClips[UnityEngine.Random.Range(0, bounceClips.Length)];
						SingletonScript<AudioManager>.i.PlayClipAtPosition(
							clip, transform.position, 
							1f, UnityEngine.Random.Range (.9f, 1f));

					}

					lastAnimationTime = animationTime;
				}

				// Skips snapping to the hand during the one frame DelayVisibility flags.
				if(!delayVisibility)
				{
					transform.position = owner.BallTransform.position;
					transform.rotation = owner.BallTransform.rotation;
				}
			}
		}

		// Ground rescue runs only while Free or Dying: below y −0.1 the ball is lifted to 2,
		// thrown up at 20 and freed.
		if((state != State.Shooting && state != State.Passing && state != State.Holding))
		{
			if(transform.position.y < -.1f)
			{
				Debug.Log("Error, ball is below the ground");
				transform.position = new Vector3(transform.position.x, 2f, transform.position.z);
				ThrowUp(20f);
				Free();
			}
		}

		// Clamps each velocity axis of a free ball to ±15, so (20, −30, 4) becomes (15, −15, 4).
		if(state == State.Free && !rb.isKinematic)
		{
			Rangef velocityRange = new Rangef(-15, 15);
			rb.velocity =  new Vector3(velocityRange.Clamp(rb.velocity.x), velocityRange.Clamp(rb.velocity.y), velocityRange.Clamp(rb.velocity.z));
		}

		Ray r = new Ray(transform.position, -Vector3.up);
		RaycastHit hit;
		LayerMask layerMask = LayerMask.GetMask("Court");

		// Only the Court layer is hit. A height of 0 to 12 maps the shadow scale from 0.12 to
		// 0.22, places it 0.1 above the hit point and aligns it to the surface normal. At y 6 the
		// alpha is 0.19.
		if(Physics.Raycast(r, out hit, Mathf.Infinity, layerMask))
		{
			float heightPercent = Mathf.Clamp01(Mathf.InverseLerp(0f, 12f, transform.position.y));
			shadowTransform.localScale = Vector3x.Berp(Vector3.one * .12f, Vector3.one * .22f, heightPercent); 
			shadowTransform.position = hit.point + Vector3.up * .1f;
			shadowTransform.rotation =  Quaternion.LookRotation(hit.normal) * Quaternion.AngleAxis(90f, Vector3.right);
			shadowRenderer.material.color = Color.Lerp(darkShadow, lightShadow, Mathf.InverseLerp(0f, 12f, transform.position.y));
		}
	}

	private void FixedUpdate()
	{
		// Gravity is applied here each physics step. Shots use 1.8 times gravity, the same factor
		// ShootHelper's trajectory math assumes.
		if(state == State.Shooting)
			rb.AddForce(Physics.gravity * rb.mass * shootGravityMultiplier);
		else
			rb.AddForce(Physics.gravity * rb.mass);
	}

	public bool CanPass()
	{
		// A pass needs a Holding ball whose owner is not shooting or dunking and has a teammate.
		if(owner != null && (owner.IsShooting() || owner.IsDunking()))
			return false;

		if(owner == null || state != State.Holding)
			return false;

		if(owner.Teammate == null)
			return false;

		return true;
	}

	public bool IsPassing()
	{
		return state == State.Passing;
	}

	public void Pass()
	{
		if(!CanPass()) 
			return;

		rb.detectCollisions = true;
		// The ball is kinematic so LateUpdate alone moves it along the pass. receivedPass is reset
		// so the catch cue fires once.
		rb.isKinematic = true;
		state = State.Passing;
		passStartPos = transform.position;
		passTime = 0;
		passTimeOfImpact = .55f;
		passTargetPos = owner.Teammate.CenterPosition();
		receivedPass = false;
	}

	public bool TeamHasBall(int teamNum)
	{
		if(owner == null)
			return false;
		return owner.TeamNum == teamNum;
	}

	public bool PlayerHasBall(Player player)
	{
		if(owner == null)
			return false;
		return owner == player;
	}

	//Arcade
	public void PrepareForArcadeGame() {
		// Parks the ball, kinematic, above center court at height 6.5 with player collisions
		// ignored. FlyTowardsPlayerHelper turns those collisions back on.
		transform.position = new Vector3(0f, 6.5f, 0f);
		rb.isKinematic = true;
		PlayerManager.i.IgnoreBallCollisions(this, true);
	}

	public void ThrowUpInArcadeGame() {
		rb.isKinematic = false;
		ThrowUp(120f);
		SingletonScript<AudioManager>.i.PlayClipAtPosition(PlayerManager.i.passClip, transform.position, 1f, UnityEngine.Random.Range (.9f, 1f));
	}

	public void FlyTowardsPlayer(Player p) {
		StartCoroutine(FlyTowardsPlayerHelper(p));
	}

	/// <summary>
	/// Lerps for 0.3 s toward the target captured at the start. The loop exits before reaching it,
	/// and Follow then snaps the ball to the hand.
	/// </summary>
	IEnumerator FlyTowardsPlayerHelper(Player p) {
		float timer = 0f;
		float length = .3f;
		Vector3 startPos = transform.position;
		Vector3 targetPos = p.CenterPosition();
		SingletonScript<AudioManager>.i.PlayClipAtPosition(PlayerManager.i.passClip, transform.position, 1f, UnityEngine.Random.Range (.9f, 1f));
		while(timer < length) {
			transform.position = Vector3.Lerp(startPos, targetPos, timer/length);
			timer += Time.deltaTime;
			yield return null;
		}
		PlayerManager.i.IgnoreBallCollisions(this, false);
		Follow(p);
		p.Grab();
	}

	// Steal

	public bool CanSteal()
	{
		// A steal needs a Holding ball whose owner is not shooting or dunking.
		if(owner != null && (owner.State == PlayerAnimator.State.Shooting || owner.IsDunking()))
			return false;

		if(state != State.Holding)
			return false;

		if(state == State.Shooting)
			return false;

		return true;
	}

	public bool IsShooting()
	{
		return state == State.Shooting;
	}

	/// <summary>
	/// Static, so it is shared by every ball; FixedUpdate, ShootHelper and ShootForce all read it.
	/// </summary>
	public static float shootGravityMultiplier = 1.8f;
	/// <summary>
	/// Blend factor between a vertical launch and the direct line to the target.
	/// </summary>
	public static Rangef shootAngleRange = new Rangef(.55f, .6f);

	public void GetShotWorth()
	{
		shotWorth = Court.CalculateShotWorth (owner);
	}

	// Which hoop to shoot for, regardless of team (if AI, it will be the team's own hoop)
	public void Shoot(Basket targetBasket, bool willScore, float percentOff)
	{
		// Machine shot: there is no Holding check, and CourtManager is told about it with no
		// shooter.
		state = State.Shooting;
		CourtManager.i.Shoot(null, this, ShotType.Machine);
		shotType = ShotType.Machine;
		timeSinceShotStarted = 0f;

		StartCoroutine(ShootHelper(targetBasket, willScore, percentOff));
	}

	public void Shoot(bool willScore, float percentOff)
	{
		// Only a held ball with an owner can be shot. The owner stays set in flight, which enables
		// ShootHelper's below-rim miss check.
		if(state != State.Holding || owner == null)
			return;

		state = State.Shooting;
		CourtManager.i.Shoot(owner, this, ShotType.Jump);
		shotType = ShotType.Jump;
		timeSinceShotStarted = 0f;

		StartCoroutine(ShootHelper(owner.TargetBasket, willScore, percentOff));
	}

	IEnumerator ShootHelper(Basket targetBasket, bool willScore, float percentOff) 
	{
		Vector3 ballPos = transform.position;

		rb.isKinematic = false;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = new Vector3(0, 0, UnityEngine.Random.Range(1f, 4f));
		rb.detectCollisions = true;

		Vector3 netPosition = targetBasket.BackboardCenterPosition();
		willHitBackboard = true;

		if(!willScore)
		{
			// A miss aims 0.9–1.05 units along x from the rim center, with the sign set by
			// CourtSide, and turns basket collisions on so the ball bounces off.
			Vector3 targetOffset = Vector3.right * UnityEngine.Random.Range(-1.05f, -0.9f) * targetBasket.CourtSide();
			netPosition = targetBasket.RimCenterPosition() + targetOffset;
			willHitBackboard = false;
			BallManager.i.IgnoreBasketCollisions(this, targetBasket, false);
		}
		else if(UnityEngine.Random.Range(0,2) == 0)
		{
			netPosition = targetBasket.RimCenterPosition();
			willHitBackboard = false;
		}

		float flatDistance = Vector3.Distance(new Vector3(ballPos.x, 0, ballPos.z), new Vector3(netPosition.x, 0, netPosition.z));
		float elevation = netPosition.y - ballPos.y;
		// Blends π/2 (straight up) toward the direct angle. With elevation 0 and a factor of 0.55,
		// the angle is π/2 × 0.45 ≈ 0.707 rad.
		float targetAngle = Mathf.Lerp(Mathf.PI/2, Mathf.Atan2(elevation, flatDistance), shootAngleRange.random);
		float gravity = Mathf.Abs(Physics.gravity.y * shootGravityMultiplier);
		float distance = Vector3.Distance(ballPos, netPosition);
		// Solves elevation = distance·tanθ − g·t²/2 for t, then speed = distance/(t·cosθ). With
		// distance 10, θ 0.707, elevation 0 and gravity −9.81 (g 17.66), t ≈ 0.98 and the speed is
		// about 13.4.
		float timeOfImpact = Mathf.Sqrt(2 * (distance*Mathf.Tan(targetAngle) - elevation) / gravity);
		float velocity = distance / (timeOfImpact * Mathf.Cos(targetAngle));

		shotWorth = Mathf.Max(shotWorth, Court.CalculateShotWorth(owner));
		shotBasket = targetBasket;
		shotWillScore = willScore;

		Vector3 forwardVector = netPosition - ballPos;
		forwardVector.y = 0f;
		forwardVector.Normalize();

		Vector3 rightVector = Vector3.Cross(Vector3.up, forwardVector);

		// Tilts the flat forward direction upward by targetAngle around the negative right axis.
		rb.velocity = Quaternion.AngleAxis(targetAngle * Mathf.Rad2Deg, -rightVector) * forwardVector * velocity;

		// Waits until the ball is descending before checking for a miss.
		yield return new WaitForSeconds(.1f);
		while(rb.velocity.y > 0)
			yield return null;

		// Ends when Score or Miss calls Free. When the ball has an owner, falling 0.5 below the
		// rim counts as a miss.
		while(state == State.Shooting)
		{
			if(owner != null)
			{
				if(rb.position.y < targetBasket.RimCenterPosition().y - .5f) {
					Miss(targetBasket, ShotType.Jump);
				}
			}

			yield return null;
		}
	}

	public void Dunk()
	{
		Blaze();
		// Collisions stay off during the dunk; this method does not score.
		rb.detectCollisions = false;
		CourtManager.i.Shoot(owner, this, ShotType.Dunk);
	}

	public void Blaze()
	{
		foreach(ParticleSystem ps in particleEmitters)
			ps.Play();

		if(trailRenderer)
		{
			trailRenderer.Clear();
			trailRenderer.emit = true;
		}

	}

	/// <summary>
	/// Does nothing on an inactive object. A disabled component stops the effects at once and
	/// ignores the delay.
	/// </summary>
	public void UnBlaze(float delay = 0f)
	{
		if(!gameObject.activeSelf)
			return;
		
		if(this.enabled)
			StartCoroutine(UnBlazeHelper(delay));
		else
		{
			if(trailRenderer)
				trailRenderer.emit = false;
			foreach(ParticleSystem ps in particleEmitters)
				ps.Stop();
		}
	}

	IEnumerator UnBlazeHelper(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(trailRenderer)
			trailRenderer.emit = false;
		foreach(ParticleSystem ps in particleEmitters)
			ps.Stop();
	}

	public void Score(Basket basket, int points, ShotType shotType)
	{
		// Both clips play at the camera position with a pitch of 0.8–1.1.
		if(!willHitBackboard)
			SingletonScript<AudioManager>.i.PlayClipAtPosition(BallManager.i.netScoreClips[UnityEngine.Random.Range(0, BallManager.i.netScoreClips.Length)], Camera.main.transform.position, 1f, UnityEngine.Random.Range (.8f, 1.1f));
		else
			SingletonScript<AudioManager>.i.PlayClipAtPosition(BallManager.i.backboardScoreClips[UnityEngine.Random.Range(0, BallManager.i.backboardScoreClips.Length)], Camera.main.transform.position, 1f, UnityEngine.Random.Range (.8f, 1.1f));



		shootoutBall.Score();

		if(GameManager.Exists()) {
			// In shootout modes, machine shots take shootoutBall's point value and dunks are worth
			// 50. In multiplayer, any owner other than the main player earns 0.
			if (GameManager.i.HotspotsGame || GameManager.i.AroundTheWorldGame || GameManager.i.ShootoutGame ) {

				if(shotType == ShotType.Machine)
					points = shootoutBall.PointWorth();
				else if (shotType == ShotType.Dunk)
					points = 50;


				if(GameManager.i.MultiplayerGame && PlayerManager.i.MainPlayer != owner) {
					points = 0;
				}
			}
		}

		if(owner != null)
			owner.Score(this, points, shotType);

		CourtManager.i.Score(owner, this, points, shotType);
		// Drops the ball through the net: x velocity is scaled by 0.1 and clamped to [−2, 0], so
		// −30 becomes −2 and 12 becomes 0. z is clamped to ±2, and y is zeroed.
		transform.position = basket.scoreCollider.transform.position;
		rb.isKinematic = false;

		rb.velocity = new Vector3(Mathf.Clamp(rb.velocity.x * .1f, - 2, 0), 0, Mathf.Clamp(rb.velocity.z *.1f, -2, 2));
		rb.angularVelocity = new Vector3(UnityEngine.Random.Range(-8f, 8f), 0, UnityEngine.Random.Range(-8f, 8f));

		if(GameManager.Exists() && GameManager.i.ArcadeGame) {
			rb.velocity = Vector3.zero;
		}

		UnBlaze(.5f);
		Free();	
	}

	public void Miss(Basket basket, ShotType shotType)
	{
		shootoutBall.Miss();
		if(owner != null)
			owner.Miss(this, shotWorth, shotType);
		CourtManager.i.Miss(owner, this, shotWorth, shotType);
		// Players ignore the ball for 0.2 s. Afterwards basket collisions are ignored again,
		// undoing what ShootHelper turned on for misses.
		StartCoroutine(DelayPhysicsInteractions(basket));
		UnBlaze(1f);
		Free();
	}

	public void DunkMiss(Basket basket, float direction)
	{
		Miss(basket, ShotType.Dunk);
		// The coroutine body runs right away up to its yield, so the rebound velocity (y 100–200)
		// replaces whatever Miss left.
		StartCoroutine(DelayDunkPhysicsInteractions(basket, direction));
	}

	IEnumerator DelayPhysicsInteractions(Basket basket)
	{
		PlayerManager.i.IgnoreBallCollisions(this, true);
		yield return new WaitForSeconds(.2f);
		BallManager.i.IgnoreBasketCollisions(this, basket, true);
		PlayerManager.i.IgnoreBallCollisions(this, false);
	}

	IEnumerator DelayDunkPhysicsInteractions(Basket basket, float direction)
	{
		BallManager.i.IgnoreBasketCollisions(this, basket, true);
		rb.velocity = new Vector3(basket.CourtSide() * -4f, UnityEngine.Random.Range(100f, 200f), UnityEngine.Random.Range(-15f, 15f));
		yield return null;
	}

	/// <summary>
	/// Restarting it by name resets the 0.8 s wait before player collisions are turned back on.
	/// </summary>
	IEnumerator DelayPlayersGrabbingBall()
	{
		yield return new WaitForSeconds(.8f);
		PlayerManager.i.IgnoreBallCollisions(this, false);
	}

	public void Stolen()
	{
		Free();
		// Lifts the ball to height 4 and pops it up at 8, with horizontal components from
		// Mathfx.RandomSign(3, 7).
		transform.position = new Vector3(transform.position.x, 4f, transform.position.z);
		rb.velocity = (Vector3.up * 8) + new Vector3(Mathfx.RandomSign(3f, 7f), 0f, Mathfx.RandomSign(3f, 7f));
		SingletonScript<AudioManager>.i.PlayClipAtPosition(BallManager.i.changeHandsClip, transform.position, 1f, UnityEngine.Random.Range (.8f, 1.1f));
		Blaze();

		StopCoroutine("DelayPlayersGrabbingBall");
		StartCoroutine("DelayPlayersGrabbingBall");
	}

	public void Block()
	{
		Free();
		// Up 8 plus −8 gives a vertical velocity of 0, so a blocked ball moves only sideways.
		rb.velocity = (Vector3.up * 8) + new Vector3(Mathfx.RandomSign(3f, 7f), -8f, Mathfx.RandomSign(3f, 7f));
		SingletonScript<AudioManager>.i.PlayClipAtPosition(PlayerManager.i.loseBallClip, transform.position, 1f, UnityEngine.Random.Range (.8f, 1.1f));
		Blaze();

		StopCoroutine("DelayPlayersGrabbingBall");
		StartCoroutine("DelayPlayersGrabbingBall");
	}

	public void Follow(Player o)
	{
		// Dying balls ignore new owners. With a null player, owner becomes null but state and
		// physics are left as they were.
		if(state == State.Dying)
			return;

		if(owner != null)
			owner.DropBall(this);

		owner = o;
		UnBlaze (0);
		if(o == null)
			Debug.Log ("Ball is asked to follow null player!");

		if(owner != null)
		{
			owner.GrabBall(this);
			rb.detectCollisions = false;
			rb.isKinematic = true;

			// During an alley-oop the state is not set to Holding, so LateUpdate does not snap the
			// ball to the hand.
			if(owner.State != PlayerAnimator.State.AlleyOoping) {
				state = State.Holding;
			}

			if(CourtManager.i.GameOn)
			{
				// Calls Flash when possession moves away from an active team other than −1, then
				// records the new team.
				if (o.TeamNum != CourtManager.i.ActiveTeam && (CourtManager.i.ActiveTeam) != -1) {
					Flash();
				}

				CourtManager.i.SetActiveTeam(o.TeamNum);
			}
		}
	}

	private bool delayVisibility = false;
	public void DelayVisibility()
	{
		if(gameObject.activeSelf)
			StartCoroutine(DelayVisibilityHelper());
	}

	IEnumerator DelayVisibilityHelper()
	{
		// The flag stays true for exactly one frame.
		delayVisibility = true;
		yield return null;
		delayVisibility = false;
	}

	public void ThrowUp(float speed = 20f)
	{
		// Replaces the whole velocity, not just its vertical part.
		rb.velocity = Vector3.up * speed;
	}

	public void Free()
	{
		if(owner != null)
			owner.DropBall(this);
		owner = null;
		state = State.Free;
		rb.detectCollisions = true;
		rb.isKinematic = false;

		// Clears the scoring flag so a trigger hit after release cannot score.
		shotWillScore = false;
	}

	private float secondsSinceLastBounce = 0f;
	void OnCollisionEnter(Collision collision) {
		float force = collision.relativeVelocity.magnitude;

		int layer = collision.gameObject.layer;
		if(layer != LayerMask.NameToLayer("Court") && layer != LayerMask.NameToLayer("Stadium"))
			return;

		// Court and Stadium hits less than 0.05 s after the last accepted bounce are ignored, and
		// they do not reset the timer.
		if(secondsSinceLastBounce < .05f)
			return;

		if(layer == LayerMask.NameToLayer("Court") && !rb.isKinematic) {
			// Court bounces clamp vertical speed to 5–15, so 2 becomes 5 and 20 becomes 15. Since
			// y is then at least 5, the spin factor is always 1.
			Rangef velocityRange = new Rangef(5, 15);
			rb.velocity = new Vector3(rb.velocity.x, velocityRange.Clamp(rb.velocity.y), rb.velocity.z);
			rb.angularVelocity = new Vector3(0f, 0f, UnityEngine.Random.Range(-2f, 2f) * Mathf.Clamp01(rb.velocity.y));
		}
		
		if(force > collisionSoundRamp.min)	{
			AudioClip clip = bounceClips[UnityEngine.Random.Range(0, bounceClips.Length)];
			GameObject colliderObject = collision.gameObject;
			int colliderLayer = colliderObject.layer;
			// A backboard hit sways its basket by −force × 0.5 with no clip, and a rim hit uses a
			// rim clip. A force of 11 gives volume InverseLerp 0.5, raised to 0.8.
			if(colliderLayer == LayerMask.NameToLayer("Stadium") && colliderObject.name.Contains("Backboard")) {
				clip = null;
				Basket basket = collision.collider.gameObject.GetComponentUpwardsFrom<Basket>();
				basket.Sway(-force * .5f);
			} else if(colliderLayer == LayerMask.NameToLayer("Stadium") && colliderObject.name.Contains("Rim Colliders")) {
				clip = BallManager.i.rimClips[UnityEngine.Random.Range(0 , BallManager.i.rimClips.Length)];
			}

			if(clip != null) {
				SingletonScript<AudioManager>.i.PlayClipAtPosition(
					clip, transform.position,
					Mathf.Clamp(Mathf.InverseLerp(collisionSoundRamp.min, collisionSoundRamp.max, force), .8f, 1f),UnityEngine.Random.Range (.9f, 1f));
			}
		}
		
		secondsSinceLastBounce = 0;
		
	}

	void OnTriggerEnter(Collider col)
	{
		int layer = col.gameObject.layer;
		if(layer != LayerMask.NameToLayer("Players") && layer != LayerMask.NameToLayer("Stadium"))
			return;

		// Player overlaps are handed to the player. Stadium triggers end a shot unless the owner
		// is dunking.
		if(layer == LayerMask.NameToLayer("Players")) {
			Player player = col.gameObject.GetComponent<Player>();
			player.CollideWithBall(this);
		}

		if(layer == LayerMask.NameToLayer("Stadium") && state == State.Shooting) {
			if(owner == null || !owner.IsDunking()) {
				Basket basket = col.gameObject.GetComponentUpwardsFrom<Basket>();

				// The shot's own type: a machine shot scores its machine worth.
				if(shotWillScore) {
					Score(basket, shotWorth, shotType);
				} else {
					//Colliding with a bad basket so sway it
					basket.MissSway();
					Miss(basket, shotType);
					// Halves the rebound after a miss.
					rb.velocity = rb.velocity * .5f;
				}
			}
		}
	}

	public void SetShotWillScore(bool val)
	{
		shotWillScore = val;
	}

	public void Flash() {
	}

	IEnumerator FlashHelper() {
		
		if(outerGlowTransform == null)
			yield break;
		
		outerGlowTransform.SetVisibility(true);

		for(int i = 0; i < 3; ++i) {
			FadeColor.FadeTransform(outerGlowTransform, .5f, Color.black, Colorx.Hex ("#8E8029"));
			yield return new WaitForSeconds(.5f);
			FadeColor.FadeTransform(outerGlowTransform, .5f, Colorx.Hex ("#8E8029"), Color.black);
			yield return new WaitForSeconds(.5f);
		}
		outerGlowTransform.SetVisibility(false);
	}

	public static Vector3 ShootForce(Vector3 startPos, Vector3 targetPos)
	{

		// Uses half the offset H. T = √(2·H.y/G), horizontal speed is Vxz/T, vertical is G·T, and
		// the result is scaled by 70. For 4 up and 10 ahead, T ≈ 0.476, giving about 10.5
		// horizontal and 8.4 vertical before scaling. The target must be higher than the start.
		float G = Mathf.Abs(Physics.gravity.y * shootGravityMultiplier);
		Vector3 H = (targetPos - startPos) * .5f;
		Vector3 Vxz = H;
		Vxz.y = 0f;
		float T = Mathf.Sqrt(2f * H.y / G);
		Vector3 force = Vxz / T + Vector3.up * (G * T);

		return force * 70f;

	}

	public void Die(float seconds)
	{
		StartCoroutine(DieHelper(seconds));
	}

	IEnumerator DieHelper(float seconds)
	{
		// Dying blocks Follow and pickup. A delay of 0.001 or less despawns within this call.
		state = State.Dying;
		canPickUp = false;
		if(seconds > .001f)
			yield return new WaitForSeconds(seconds);
		BallManager.i.DespawnBall(this);
	}

	void OnDestroy() {
		if(trailRenderer) {
			// Destroys the trail's whole GameObject, not just the component.
			Destroy(trailRenderer.gameObject);
		}
	}

	/// <summary>
	/// Free and Dying are physics-driven, Holding follows the owner, Passing is scripted and
	/// Shooting is a physics flight.
	/// </summary>
	public enum State
	{
		Free,
		Holding,
		Shooting,
		Passing,
		Dying
	}
}
