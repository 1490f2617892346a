using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A basketball player on the court: the human's, a bot's, a menu figure or the remote opponent.
/// PlayerAgent walks it to targets, PlayerAnimator holds its action state, and a CharacterController
/// on the "Players" layer is its body. Team 0 shoots at the right basket, so its CourtSide is +1.
/// One-shot actions (shoot, dunk, pass, steal, block, stun) end on timers here.
/// </summary>
public class Player : LivingEntity {

	/// <summary>
	/// Fires once each time a player's dunk power fills.
	/// </summary>
	public static event Action<Player> dunkPowerFullEvent;

	public string playerName;
	public bool computerControlled;

	// Abilities run from 0 to 1.
	public float shooting2PtAbility = 0.5f;
	public float shooting3PtAbility = 0.5f;
	public float dunkAbility = 0.5f;
	public float stealAbility = 0.5f;
	public float speedAbility = 0.5f;

	public PlayerAnimator playerAnimator;
	public Renderer mainRenderer;
	public Transform shadowTransform;
	public Transform ballTransform;

	public float stealRange = 4f;
	public float blockRange = 4f;
	public float dunkRange = 9f;
	public float DunkSpeed = 0.1f;

	public int TeamNum { get; set; }
	public int PlayerNum { get; set; }
	public Player Teammate { get; set; }
	public Basket TargetBasket { get; set; }
	public float BaseSpeed { get; set; }
	public bool DidMove { get; set; }
	public bool SettingShoes { get; set; }
	public bool HasShot { get; set; }
	public float LastPlayerUpdateTime { get; set; }
	public Vector3 previousMovementDir { get; set; }
	public int CurrentDunkNumber { get; private set; }

	public int ShotsMade { get; private set; }
	public int ShotsAttempted { get; private set; }
	public int ShotsMade3Pt { get; private set; }
	public int ShotsAttempted3Pt { get; private set; }
	public int Dunks { get; private set; }
	public int DunksAttempted { get; private set; }
	public int Steals { get; private set; }
	public int Blocks { get; private set; }

	private Ball holdingBall;
	private PlayerAgent agent;
	private CharacterController controller;
	private float dunkPower;
	private float lastShotTime = -100f;
	private float dunkStartTime;
	private float dunkLength = 1f;
	private Vector3 lastPosition;
	private Vector3 velocity;
	private Vector3 networkPos;
	private Quaternion networkRot = Quaternion.identity;
	private bool hasNetworkState;
	private float lastUpdateSent;

	protected override void OnAwake () {
		if (playerAnimator == null) {
			playerAnimator = GetComponentInChildren<PlayerAnimator>();
		}
		if (BaseSpeed <= 0f) {
			BaseSpeed = 10f;
		}
		lastPosition = transform.position;
	}

	public PlayerAgent PlayerAgent {
		get { if (agent == null) { agent = GetComponent<PlayerAgent>(); } return agent; }
	}

	public CharacterController characterController {
		get { if (controller == null) { controller = GetComponent<CharacterController>(); } return controller; }
	}

	public Animator animator {
		get { return playerAnimator.animator; }
	}

	public Transform BallTransform {
		get { return ballTransform != null ? ballTransform : transform; }
	}

	public Ball HoldingBall {
		get { return holdingBall; }
	}

	public PlayerAnimator.State State {
		get { return playerAnimator.state; }
		set { playerAnimator.SetState(value); }
	}

	/// <summary>
	/// +1 when the player shoots at the right basket, -1 at the left.
	/// </summary>
	public float CourtSide {
		get { return TargetBasket != null ? TargetBasket.CourtSide() : (TeamNum == 0 ? 1f : -1f); }
	}

	public float CurrentSpeed {
		get { return velocity.magnitude; }
	}

	public float TimeSinceLastShot {
		get { return Time.time - lastShotTime; }
	}

	public float DunkPower {
		get { return dunkPower; }
		set {
			bool wasFull = dunkPower >= 1f;
			dunkPower = Mathf.Clamp01(value);
			if (!wasFull && dunkPower >= 1f && dunkPowerFullEvent != null) {
				dunkPowerFullEvent(this);
			}
		}
	}

	public void IncreaseDunkPower (float amount) {
		DunkPower = dunkPower + amount;
	}

	bool Networked {
		get { return MultiplayerGameManager.Exists() && MultiplayerGameManager.i.multiplayerGame; }
	}

	/// <summary>
	/// True when this copy of the game is in charge of the player: always outside multiplayer, and
	/// for the local player in it.
	/// </summary>
	public bool ManageNetworkPlayer () {
		return !Networked || this == PlayerManager.i.MainPlayer;
	}

	void Update () {
		playerAnimator.Step();

		if (!computerControlled && Controller.Exists() && Controller.i.MainPlayer == this && Controller.i.AcceptsInput && Joystick.Exists()) {
			Vector2 input = Joystick.i.GetInput();
			if (input.sqrMagnitude > 0.01f && CanMove() && !PlayerAgent.HasTarget) {
				Move(new Vector3(input.x, 0f, input.y));
			}
		}

		if (Networked) {
			if (ManageNetworkPlayer()) {
				if (Time.time - lastUpdateSent >= 0.1f) {
					lastUpdateSent = Time.time;
					ByteStream packet = Packet(PacketType.PLAYER_UPDATE);
					packet.Serialize(CurrentSpeed);
					packet.Serialize(transform.position);
					packet.Serialize(transform.rotation);
					packet.Serialize(MovementDir());
					MultiplayerManager.SendPacket(packet.Bytes, false);
				}
			} else if (hasNetworkState) {
				transform.position = Vector3.Lerp(transform.position, networkPos, 10f * Time.deltaTime);
				transform.rotation = Quaternion.Slerp(transform.rotation, networkRot, 10f * Time.deltaTime);
			}
		}
	}

	void LateUpdate () {
		velocity = Time.deltaTime > 0f ? (transform.position - lastPosition) / Time.deltaTime : Vector3.zero;
		velocity.y = 0f;
		lastPosition = transform.position;
	}

	ByteStream Packet (PacketType type) {
		ByteStream packet = new ByteStream();
		packet.Serialize((int)type);
		packet.Serialize(NetworkTime.Time());
		packet.Serialize(PlayerNum);
		return packet;
	}

	void Send (ByteStream packet) {
		if (Networked && ManageNetworkPlayer()) {
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}

	public void MultiplayerStateUpdate (Vector3 pos, Quaternion rot, float speed) {
		networkPos = pos;
		networkRot = rot;
		hasNetworkState = true;
		// The other copy's speed drives the run, as Move's fraction of BaseSpeed does here.
		animator.SetFloat("Speed", speed / BaseSpeed);
	}

	/// <summary>
	/// Ends a one-shot state after its time, unless another state has taken over.
	/// </summary>
	IEnumerator EndState (PlayerAnimator.State st, float after) {
		yield return new WaitForSeconds(after);
		if (State == st) {
			State = PlayerAnimator.State.Idle;
		}
	}

	void StartState (PlayerAnimator.State st, float length) {
		State = st;
		StartCoroutine(EndState(st, length));
	}

	// Movement

	/// <summary>
	/// Not while locked or in a one-shot action, except a block, which carries on toward the shooter.
	/// </summary>
	public bool CanMove () {
		return !PlayerAgent.Locked && (!playerAnimator.PlayingOneShotAnimation() || State == PlayerAnimator.State.Blocking);
	}

	/// <summary>
	/// Runs along dir on the floor at BaseSpeed (slower for a short dir), facing the way it goes.
	/// </summary>
	public void Move (Vector3 dir) {
		dir.y = 0f;
		float amount = Mathf.Min(1f, dir.magnitude);
		if (amount < 0.001f) {
			return;
		}
		Vector3 step = dir.normalized * BaseSpeed * amount * Time.deltaTime;
		Vector3 target = Court.current != null ? Court.ConstrainToCourt(transform.position + step) : transform.position + step;
		transform.position = target;
		transform.rotation = Quaternion.LookRotation(dir.normalized);
		previousMovementDir = dir.normalized;
		DidMove = true;
		animator.SetFloat("Speed", amount);
	}

	public bool IsMoving () {
		return velocity.magnitude > 0.1f;
	}

	public Vector3 MovementDir () {
		return velocity.magnitude > 0.1f ? velocity.normalized : Vector3.zero;
	}

	public void SetMovementSpeed (float speed) {
		PlayerAgent.Speed = speed;
	}

	public void SetControlState (PlayerAgent.MovementType movementType) {
		PlayerAgent.movementType = movementType;
	}

	public void SetTarget (Ball ball, Action<Player> callback) {
		PlayerAgent.SetTargetBall(ball, callback);
	}

	public void SetTarget (GameObject target, Vector3 pos, Action<Player> callback = null) {
		PlayerAgent.SetTargetPos(pos, callback);
	}

	public void FacePosition (Vector3 pos) {
		Vector3 dir = pos - transform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f) {
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}

	public void Stop () {
		PlayerAgent.ClearTarget();
		velocity = Vector3.zero;
		DidMove = false;
	}

	public void Idle () {
		Stop();
		State = PlayerAnimator.State.Idle;
	}

	// Where the player stands

	public Vector3 GetDefaultCourtPos () {
		return new Vector3(CourtSide * Court.current.width * 0.25f, 0f, SideOffset());
	}

	public Vector3 GetDefensiveCourtPos () {
		return new Vector3(-CourtSide * Court.current.width * 0.3f, 0f, SideOffset());
	}

	/// <summary>
	/// At the center line facing the target basket: the second of a team (odd PlayerNum, who jumps for the ball) stands nearer the line.
	/// </summary>
	public Vector3 GetCenterCourtPos () {
		return new Vector3(-CourtSide * (PlayerNum % 2 == 0 ? 4f : 1.5f), 0f, PlayerNum % 2 == 0 ? -3f : 0f);
	}

	public Quaternion GetCenterCourtRot () {
		return Quaternion.LookRotation(Vector3.right * CourtSide);
	}

	float SideOffset () {
		return (PlayerNum % 2 == 0 ? -0.1f : 0.1f) * Court.current.depth;
	}

	public Vector3 HeadPosition () {
		Transform head = animator != null ? animator.GetBoneTransform(HumanBodyBones.Head) : null;
		return head != null && head != transform ? head.position : transform.position + Vector3.up * 6f;
	}

	public Vector3 HipsPosition () {
		Transform hips = animator != null ? animator.GetBoneTransform(HumanBodyBones.Hips) : null;
		return hips != null && hips != transform ? hips.position : transform.position + Vector3.up * 3.5f;
	}

	public Vector3 CenterPosition () {
		return transform.position + Vector3.up * 4f;
	}

	// Others on the court

	public Player ClosestOpponent () {
		return ClosestOpponent(p => true);
	}

	Player ClosestOpponent (System.Predicate<Player> match) {
		Player closest = null;
		float best = Mathf.Infinity;
		foreach (Player p in PlayerManager.i.Players) {
			if (p == null || p.TeamNum == TeamNum || !match(p)) {
				continue;
			}
			float d = (p.transform.position - transform.position).sqrMagnitude;
			if (d < best) {
				best = d;
				closest = p;
			}
		}
		return closest;
	}

	/// <summary>
	/// How many opponents are within 6 units.
	/// </summary>
	public int OpponentProximity () {
		int count = 0;
		foreach (Player p in PlayerManager.i.Players) {
			if (p != null && p.TeamNum != TeamNum && (p.transform.position - transform.position).magnitude < 6f) {
				count++;
			}
		}
		return count;
	}

	// The ball

	public void GrabBall (Ball ball) {
		holdingBall = ball;
		animator.SetBool("Has Ball", true);
	}

	public void DropBall (Ball ball) {
		if (holdingBall == ball) {
			holdingBall = null;
			playerAnimator.DropBall();
			// A jump shot that loses its ball to a block or a steal lands too.
			if (IsShooting()) { StartCoroutine(EndState(PlayerAnimator.State.Shooting, 0.4f)); }
		}
	}

	public void Grab () {
		StartState(PlayerAnimator.State.Grabbing, 0.3f);
	}

	/// <summary>
	/// In multiplayer only the copy in charge of a player picks balls up; the other copy hears of it
	/// as a grab packet.
	/// </summary>
	public bool CanPickUpBall () {
		return ManageNetworkPlayer() && holdingBall == null && State != PlayerAnimator.State.Stunned && !IsDunking() && !IsBlocking();
	}

	/// <summary>
	/// Touching a loose ball picks it up, unless the ball may not be (one on its way out, or one
	/// set out on a rack).
	/// </summary>
	public void CollideWithBall (Ball ball) {
		if (ball.Owner == null && ball.state == Ball.State.Free && ball.CanPickUp && CanPickUpBall()) {
			ball.Follow(this);
			Grab();
		}
	}

	public bool IsDribbling () {
		return holdingBall != null && !IsShooting() && !IsDunking();
	}

	// Shooting

	/// <summary>
	/// The ball while it is in his hands, not yet let go; otherwise null.
	/// </summary>
	Ball BallInHand {
		get { return holdingBall != null && holdingBall.state == Ball.State.Holding ? holdingBall : null; }
	}

	public bool CanShoot () {
		return BallInHand != null && TargetBasket != null && !playerAnimator.PlayingOneShotAnimation();
	}

	public bool IsShooting () {
		return State == PlayerAnimator.State.Shooting;
	}

	/// <summary>
	/// In the air with the ball still in hand, waiting for the release.
	/// </summary>
	public bool IsJumpShooting () {
		return IsShooting() && BallInHand != null;
	}

	public void ShootJump (Vector3 jumpVel) {
		if (!CanShoot()) {
			return;
		}
		State = PlayerAnimator.State.Shooting;
		animator.SetBool("Is Shooting", true);
		holdingBall.GetShotWorth();
		ByteStream packet = Packet(PacketType.SHOOT_JUMP);
		packet.Serialize(transform.position);
		packet.Serialize(jumpVel);
		Send(packet);
	}

	/// <summary>
	/// Lets the ball go; the shot counts as a two or three by where the player stands.
	/// </summary>
	public void ShootRelease (bool willScore, float percentOff) {
		if (!IsJumpShooting()) {
			return;
		}
		if (Court.CalculateShotWorth(this) == 3) {
			ShotsAttempted3Pt++;
		} else {
			ShotsAttempted++;
		}
		HasShot = true;
		lastShotTime = Time.time;
		Ball ball = holdingBall;
		playerAnimator.ShootRelease();
		ball.Shoot(willScore, percentOff);

		ByteStream packet = Packet(PacketType.SHOOT_RELEASE);
		packet.Serialize(willScore ? 1 : 0);
		packet.Serialize(percentOff);
		packet.Serialize(0);
		Send(packet);

		StartCoroutine(EndState(PlayerAnimator.State.Shooting, 0.4f));
	}

	/// <summary>
	/// Higher is easier: 1 under the basket, falling by 0.1 every 4 units away.
	/// </summary>
	public static float ShotDifficulty (Vector3 pos, Basket basket) {
		Vector3 flat = pos - basket.transform.position;
		flat.y = 0f;
		return Mathf.Clamp01(1f - flat.magnitude / 40f);
	}

	/// <summary>
	/// How far a release may miss the perfect time and still score: wider for a
	/// better shooter, and never from the backcourt.
	/// </summary>
	float ReleaseWindow () {
		float ability = Court.CalculateShotWorth(this) == 3 ? shooting3PtAbility : shooting2PtAbility;
		return SingletonScript<AnimationManager>.i.maxShotOffset * (0.5f + ability);
	}

	public bool CalculateWillScore (float heldTime, ShotPlacement placement) {
		return CalculateWillScoreStr(heldTime, placement) == "Perfect!";
	}

	public string CalculateWillScoreStr (float heldTime, ShotPlacement placement) {
		if (placement == ShotPlacement.Backcourt) {
			return "IMPOSSIBLE";
		}
		float perfect = SingletonScript<AnimationManager>.i.perfectShotTime;
		float window = ReleaseWindow();
		if (Mathf.Abs(heldTime - perfect) < window) {
			return "Perfect!";
		}
		if (heldTime > perfect + window + window) {
			return "Late Release";
		}
		if (heldTime > perfect) {
			return "Slightly Late";
		}
		if (heldTime < perfect - window - window) {
			return "Early Release";
		}
		return "Slightly Early";
	}

	// Passing

	public bool CanPass () {
		return holdingBall != null && Teammate != null && holdingBall.CanPass();
	}

	public bool IsPassing () {
		return State == PlayerAnimator.State.Passing;
	}

	public void Pass () {
		if (!CanPass()) {
			return;
		}
		StartState(PlayerAnimator.State.Passing, 0.4f);
		holdingBall.Pass();
		Send(Packet(PacketType.PASS));
	}

	// Dunking

	/// <summary>
	/// Like a shot, a dunk needs the ball in hand and no other action under way. A bot may dunk
	/// whenever it is near enough; a person needs a full dunk bar too, and in the tutorial its dunk step.
	/// </summary>
	public bool CanDunk (bool bot) {
		if (!CanShoot() || (!bot && GameManager.i.TutorialGame && !TutorialManager.i.CanDunk)) {
			return false;
		}
		Vector3 flat = TargetBasket.transform.position - transform.position;
		flat.y = 0f;
		return flat.magnitude <= dunkRange && (bot || dunkPower >= 1f);
	}

	public bool IsDunking () {
		return State == PlayerAnimator.State.Dunking || State == PlayerAnimator.State.Hanging;
	}

	public bool IsLanding () {
		return State == PlayerAnimator.State.Landing;
	}

	public float DunkAnimationTime () {
		return Mathf.Clamp01((Time.time - dunkStartTime) / dunkLength);
	}

	public void Dunk (int dunkNum = -1) {
		if (holdingBall == null || IsDunking()) {
			return;
		}
		CurrentDunkNumber = dunkNum >= 0 ? dunkNum : SingletonScript<AnimationManager>.i.GetRandomDunkNum(this == PlayerManager.i.MainPlayer);
		DunksAttempted++;
		dunkPower = 0f;
		dunkLength = SingletonScript<AnimationManager>.i.GetDunkLength(CurrentDunkNumber);
		dunkStartTime = Time.time;
		State = PlayerAnimator.State.Dunking;
		animator.SetBool("Is Dunking", true);

		ByteStream packet = Packet(PacketType.DUNK);
		packet.Serialize(transform.position);
		packet.Serialize(CurrentDunkNumber);
		packet.Serialize(0);
		Send(packet);

		holdingBall.Dunk();
		StartCoroutine(DunkHelper(holdingBall));
	}

	/// <summary>
	/// Runs to the rim, hangs while the dunk bar can still be stopped (2.6 s), then the ball goes in
	/// or out as the bar decided.
	/// </summary>
	IEnumerator DunkHelper (Ball ball) {
		Basket basket = TargetBasket;
		Vector3 start = transform.position;
		Vector3 end = new Vector3(basket.transform.position.x, 0f, basket.transform.position.z) - Vector3.right * CourtSide * 1.5f;
		float timer = 0f;
		while (timer < dunkLength) {
			transform.position = Vector3.Lerp(start, end, timer / dunkLength);
			FacePosition(basket.transform.position);
			timer += Time.deltaTime;
			yield return null;
		}
		State = PlayerAnimator.State.Hanging;
		yield return new WaitForSeconds(Mathf.Max(0f, 2.8f - dunkLength));

		playerAnimator.FinishedDunking();
		if (ball != null && holdingBall == ball) {
			if (ball.ShotWillScore) {
				ball.Score(basket, 2, ShotType.Dunk);
			} else {
				ball.DunkMiss(basket, CourtSide);
			}
		}
		StartState(PlayerAnimator.State.Landing, 0.5f);
	}

	// Defence

	public bool CanSteal () {
		Player target = OpponentWithBall();
		return holdingBall == null && !playerAnimator.PlayingOneShotAnimation() && target != null
			&& (target.transform.position - transform.position).magnitude <= stealRange;
	}

	Player OpponentWithBall () {
		return ClosestOpponent(p => p.HoldingBall != null);
	}

	/// <summary>
	/// Reaches for the ball an opponent holds; a better stealer takes it more often.
	/// </summary>
	public void Steal (bool forced) {
		if (!CanSteal()) {
			return;
		}
		Player target = OpponentWithBall();
		StartState(PlayerAnimator.State.Stealing, 0.5f);
		Ball ball = target.HoldingBall;
		if (ball.CanSteal() && (forced || UnityEngine.Random.value < 0.25f + stealAbility * 0.5f)) {
			ball.Stolen();
			Steals++;
		}
	}

	public bool CanBlock () {
		return holdingBall == null && !playerAnimator.PlayingOneShotAnimation();
	}

	public bool IsBlocking () {
		return State == PlayerAnimator.State.Blocking || State == PlayerAnimator.State.BlockLanding;
	}

	public float AnimationTime () {
		return playerAnimator.AnimationTime(0);
	}

	/// <summary>
	/// Jumps; an opponent near enough who is rising to shoot loses the ball.
	/// </summary>
	public void Block (bool forced) {
		if (!CanBlock()) {
			return;
		}
		State = PlayerAnimator.State.Blocking;
		animator.SetBool("Is Blocking", true);
		foreach (Player p in PlayerManager.i.Players) {
			if (p == null || p.TeamNum == TeamNum || !p.IsJumpShooting()) {
				continue;
			}
			if ((p.transform.position - transform.position).magnitude <= blockRange) {
				Ball ball = p.HoldingBall;
				ball.Block();
				SingletonScript<CourtManager>.i.Block(this, ball);
				Blocks++;
			}
		}
		StartCoroutine(BlockHelper());
	}

	IEnumerator BlockHelper () {
		yield return new WaitForSeconds(SingletonScript<AnimationManager>.i.blockAnimationLength);
		State = PlayerAnimator.State.BlockLanding;
		StartCoroutine(EndState(PlayerAnimator.State.BlockLanding, 0.3f));
	}

	public void Stun (Vector3 direction) {
		if (State == PlayerAnimator.State.Stunned) {
			return;
		}
		// A shot already in the air is not his to lose.
		SingletonScript<CourtManager>.i.Stun(this, BallInHand);
		StartState(PlayerAnimator.State.Stunned, 1f);
		animator.SetBool("Is Stunned", true);
		Vector3 away = new Vector3(-direction.x, 0f, -direction.z);
		transform.rotation = Quaternion.LookRotation(away.sqrMagnitude > 0f ? away : transform.forward);

		ByteStream packet = Packet(PacketType.STUN);
		packet.Serialize(transform.position);
		packet.Serialize(direction);
		Send(packet);
	}

	public void JumpBall (Vector3 dir) {
		StartState(PlayerAnimator.State.JumpBalling, SingletonScript<AnimationManager>.i.jumpBallAnimationLength);
		animator.SetBool("Is Jump Balling", true);
		FacePosition(transform.position + dir);
	}

	public void Taunt (int taunt, bool send) {
		playerAnimator.Taunt(taunt);
		if (send) {
			ByteStream packet = Packet(PacketType.TAUNT);
			packet.Serialize(taunt);
			Send(packet);
		}
	}

	public bool IsTaunting () {
		return playerAnimator.Taunting;
	}

	// Results

	public void Score (Ball ball, int points, ShotType shotType) {
		if (shotType == ShotType.Dunk) {
			Dunks++;
		} else if (points == 3) {
			ShotsMade3Pt++;
		} else {
			ShotsMade++;
		}
		// The rate follows the team's score before this basket (DunkPowerForScore's thresholds are
		// game scores: 10 in hotspots, 3 elsewhere).
		if (shotType != ShotType.Dunk && GameManager.Exists()) {
			IncreaseDunkPower(GameManager.i.DunkPowerForScore(this, SingletonScript<CourtManager>.i.ScoreForTeam(TeamNum)));
		}
	}

	public void Miss (Ball ball, int shotWorth, ShotType shotType) {
	}

	// Looks

	public void SetColor (Color color) {
		mainRenderer.material.color = color;
	}
}
