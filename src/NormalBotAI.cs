using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rule-based bot. About every 0.05 s it labels the ball as loose, ours or theirs and runs the
/// matching loose-ball, offense or defense logic.
/// </summary>
public class NormalBotAI : BotAI
{
	/* Current state of affairs */
	public enum Pressure
	{
		None,
		Medium,
		High
	}
	
	public enum SidesState
	{
		NoPossession,
		Offense,
		Defense
	}
	
	private SidesState sidesState;
	
	private Bot bot;
	private Player player;
	private PlayerAgent playerAgent;
	private Transform botTransform;
	
	private Player targetPlayer;
	
	private Pressure pressureLevel = Pressure.Medium;
	
	private float defenseDistanceX = 4f;
	private float defenseDistanceZ = 4f;
	private float defenseMaxOffsetZ = 4f;
	
	private float blockingMaxDistance = 10f;
	private float stealingMaxDistance = 5f;
	
	
	
	private float delayTime;
	private float timeUntilNextDecision;
	
	private float blockingTime;
	
	void OnEnable ()
	{
		// The guarded opponent is reassigned on every active-team change. Unsubscribing in
		// OnDisable stops disabled bots from receiving it.
		CourtManager.changeActiveTeamEvent += ChangeTeamEvent;
	}
	
	void OnDisable ()
	{
		CourtManager.changeActiveTeamEvent -= ChangeTeamEvent;
	}
	
	public override void Setup (Bot b)
	{
		bot = b;
		player = bot.Player;
		playerAgent = bot.PlayerAgent;
		botTransform = b.transform;
		
		// A block starts only once the current animation has run longer than this. The random
		// value makes reactions differ per bot, and it is rolled again after each block.
		blockingTime = Random.Range(0.6f, 0.75f);
	}
	
	public override void UpdateAI (Bot b)
	{
		// Were locked, don't do anything more than what percise controls tell us!
		if(playerAgent.Locked || !bot.IsThinking || !player.CanMove())
			return;
			
		UpdateDecisions();
		
		// While blocking, the agent target is ignored and the bot heads for a point 2 units in
		// front of the guarded player, kept flat on the ground.
		if(playerAgent.HasTarget && player.State != PlayerAnimator.State.Blocking)
		{
			playerAgent.MoveToTarget();
		}
		else if(player.State == PlayerAnimator.State.Blocking)
		{
			Vector3 targetVector = targetPlayer.transform.position + targetPlayer.transform.forward * 2f;
			Vector3 dir = targetVector - botTransform.position;
			dir.y = 0f;
			player.Move(dir.normalized);
		}
	}
	
	public override void AnimatorIK ()
	{
		// targetPlayer stays null until the first team-change event, so look-at is skipped until
		// then.
		if(playerAgent.Locked || !bot.IsThinking || !player.CanMove() || targetPlayer == null)
			return;
			
		// Look at the guy your guarding sometimes..
		player.animator.SetLookAtPosition(targetPlayer.HeadPosition());
		player.animator.SetLookAtWeight(0.5f);
	}
	
	private void UpdateDecisions () 
	{
		// BeIdle pauses all decisions. The decision countdown does not advance while paused.
		if(delayTime > 0f)
		{
			delayTime -= Time.deltaTime;
			return;
		}
		
		if(timeUntilNextDecision < 0f)
		{
			// Decisions repeat about every 0.05 s. The countdown runs below zero before the next
			// one. Set before deciding, so a decision's own longer pause (ForceShot) stands.
			timeUntilNextDecision = 0.05f;
			MakeDecision();
		}
		
		if(targetPlayer)
			Debug.DrawLine(targetPlayer.transform.position, PredictedPlayerPos(targetPlayer), Color.blue);
			
		timeUntilNextDecision -= Time.deltaTime;
	}
	
	
	public void MakeDecision () 
	{
		if(player.playerAnimator.PlayingOneShotAnimation())
			return;
		
		// A ball this player carries takes priority over the main ball.
		Ball ball = player.HoldingBall != null ? player.HoldingBall : SingletonScript<BallManager>.i.MainBall;
		
		if(ball == null)
			return;
		
		GetCurrentSideAndPressure(ref sidesState, ref pressureLevel);
		
		switch(sidesState)
		{
			case SidesState.NoPossession:
				NoPossessionAI(ball);	
				break;
			case SidesState.Offense:
				OffenseAI(ball);
				break;
			case SidesState.Defense:
				DefenseAI(ball);
				break;
		}
	}
	
	/// <summary>
	/// Updates our behavior for the state of affairs of where no possesion was yet...
	/// </summary>
	private void NoPossessionAI (Ball ball) 
	{
		// Before the game is on (pressure None), a bot that shot within the last 6 s stays out of
		// the chase.
		if(pressureLevel == Pressure.None && player.HasShot && player.TimeSinceLastShot < 6f)
		{
			return;
		}
		
		// Within our own thought process our logic tells us that if we're
		// at the same distance with the teammate we should briefly wait..
		// until the ball is at a more desirable point..
		GetBall(ball);
	}
	
	/// <summary>
	/// Updates our behavior for the state of affairs of where we're on offense.
	/// </summary>
	private void OffenseAI (Ball ball) 
	{
		int opponentProximity = player.OpponentProximity();
		player.playerAnimator.SetIdle(0);
		
		if(player.HoldingBall != null)
		{
			if(bot.OnShootingCourtSide()) 
			{
				// We're at a good shooting location kinda situation.
				// So we've got a good chance of shooting and scoring based
				// on the probabilities given..
				if(bot.AtGoodShootingLocation() && bot.IsOpenWithBall()) 
				{
					// When open at a good spot, about 1 in 12 decisions shoots. The shot is set to
					// score when Random.Range(0,100) >= 40, which is 60 of 100 values.
					if(Random.Range(0, 12) == 0) {
						ForceShot(Random.Range(0,100) >= 40);
					}
				} else if(bot.IsOpenWithBall()) {
					// Elsewhere, a bot shoots only when beyond |x| 20, and then on 1 in 30
					// decisions.
					if(Mathf.Abs(botTransform.position.x) > 20 && Random.Range(0,30) == 0) {
						ForceShot(Random.Range(0,100) >= 40);
					}
				}
			}
			
			// A positive court side maps to OurScore and the other side to OpponentScore, so
			// ourScore always belongs to this bot's side.
			int ourScore = player.CourtSide > 0 ? SingletonScript<CourtManager>.i.OurScore() : SingletonScript<CourtManager>.i.OpponentScore();
			int opponentScore = player.CourtSide > 0 ? SingletonScript<CourtManager>.i.OpponentScore() : SingletonScript<CourtManager>.i.OurScore();
			
			// When trailing with under 3 s on the clock, the bot always shoots. Half the shot
			// difficulty is the scoring chance, e.g. 0.8 gives 40%.
			if(SingletonScript<CourtManager>.i.GameClockActive && SingletonScript<CourtManager>.i.GameClock < 3f && ourScore < opponentScore)
			{
				float chance = Player.ShotDifficulty(botTransform.position, player.TargetBasket)*.5f;
				ForceShot(Random.Range(0,100)/100f <= chance);
			}
			
			if(player.Teammate != null && player.Teammate.IsDunking() && !player.IsTaunting() && Random.Range(0,8) == 0)
			{
				player.Taunt(-1, true);
			}

			if(pressureLevel == Pressure.High && player.Teammate != null)
			{
				float teammateSqrDistance = (player.transform.position - player.Teammate.transform.position).sqrMagnitude;
				float dBlockSqr = (targetPlayer.transform.position - botTransform.position).sqrMagnitude;
				List<Player> path = bot.PlayersInPath(player.Teammate.transform.position - player.transform.position, true);
				bool playerInPath = path.Contains(targetPlayer);
				
				// The pass roll succeeds on 1 in 5 decisions (1 in 15 on Easy) and needs the
				// teammate more than 4 units away (16 = 4²). If the guarded opponent stands in the
				// lane, only 1 in 20 of those passes go ahead.
				int chance = 5;
				if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy)
					chance = 15;
				
				if(Random.Range(0,chance) == 0 && teammateSqrDistance > 16f)
				{
					bool passIt = !playerInPath || Random.Range(0,20) == 0;
					
					// We should not pass this situation if the opponent is in our ratio..
					if(passIt)
					{
						bot.Pass();
					}
				}
			}
			
			// A new dribble target is picked when none is set, or on 1 in 12 decisions under high
			// pressure.
			if(!playerAgent.HasTarget || (pressureLevel == Pressure.High && Random.Range(0,12) == 0)) {
				MoveWithBall(ball);
			}
		}
		else 
		{
			GetOpen(ball);
		}	
	}
	
	/// <summary>
	/// Updates our behavior for the state of affairs of where we're on defense.
	/// </summary>
	private void DefenseAI (Ball ball) 
	{
		if(targetPlayer == null)
			return;
		
		// Between the two of us, one of us is inside a dunk..
		if(targetPlayer.IsDunking())
			return;
			
		// Calcualte if we'd be blocked or stolen the ball by the AI Only IF; several conditions are met...
		// Blocking AI
		// --------------------
		
		// The player in question is attempting to shoot, but is still far away enough for me to arrive.
		if(targetPlayer.IsShooting() && !player.IsBlocking() && player.AnimationTime() > blockingTime)
		{
			// A block needs the bot within 6 units and between the shooter and his basket on x,
			// then a coin flip.
			if((botTransform.position - targetPlayer.transform.position).sqrMagnitude < 6f*6f)
			{
				if(Mathfx.Between(botTransform.position.x, targetPlayer.transform.position.x, targetPlayer.TargetBasket.transform.position.x))
					if(Random.Range(0,2) == 0)
					{
						bot.Block(targetPlayer);
						// Nice tweak 
						blockingTime = Random.Range(0.6f, 0.75f);
					}
			}
		}
		
		// Stealing AI
		// --------------------
		if(targetPlayer.HoldingBall != null && (targetPlayer.transform.position - player.transform.position).sqrMagnitude < stealingMaxDistance*stealingMaxDistance)
		{
			// Two independent steal rolls within 5 units: 1 in 12 outside the backcourt, plus 1 in
			// 40 anywhere. Both can fire on the same decision.
			if(Random.Range(0,12) == 0 && Court.GetPlacement(player) != ShotPlacement.Backcourt) {
				bot.Steal(targetPlayer);
			}
				
			if(Random.Range(0,40) == 0) {
				bot.Steal(targetPlayer);
			}
		}
		
		// Movement AI
		// --------------------
		
		//calculate the difference, or our current distance from targetPlayer.
		Vector3 targetPos = playerAgent.HasTarget ? playerAgent.TargetPos : botTransform.position;
		// A moving target is led by its smoothed one-second prediction.
		Vector3 predictPos = targetPlayer.IsMoving() ? PredictedPlayerPos(targetPlayer) : targetPlayer.transform.position;
		
		bool belowZGuardRadius = true;
		bool belowXGuardRadius = true;
					
		// Z compares the real position and X the predicted one with 5% slack (4.2 units), so small
		// drifts don't cause re-pathing.
		belowZGuardRadius = Mathf.Abs(targetPlayer.transform.position.z - targetPos.z) <  defenseDistanceZ;
		belowXGuardRadius = Mathf.Abs(predictPos.x - targetPos.x) < defenseDistanceX*1.05f;
		
		if(belowZGuardRadius && belowXGuardRadius)
		{
			// Just whatever -- no movement if within radius.
			return;
		}
							
		playerAgent.SetTargetPos(GuardTarget(targetPlayer), arrivedAtTarget);
		// Moves 20% above base speed while closing in.
		playerAgent.NavMeshAgent.speed = player.BaseSpeed*1.2f;
	}
	
	/// <summary>
	/// Arrival callback for SetTargetPos. Facing depends on the current side.
	/// </summary>
	void arrivedAtTarget (Player p) 
	{
		if(sidesState == SidesState.Defense)
		{
			if(targetPlayer != null) {
				player.FacePosition(targetPlayer.transform.position);

				if(targetPlayer.HoldingBall != null) {
					player.playerAnimator.SetIdle(2);
				}
			}
		} 
		else if(sidesState == SidesState.Offense) 
		{
			if(player.HoldingBall != null) {
				player.FacePosition(player.TargetBasket.transform.position);
			} else if(player.HoldingBall == null && player.Teammate.HoldingBall != null) {
				player.FacePosition(player.Teammate.transform.position);
				// Sometimes wait a little while longer..
				if(Random.Range(0,10) > 5) {
					BeIdle(0.4f); 
				} else {
					BeIdle(Random.Range(0.4f, 0.8f));
				}
			}
		}
	}
	
	void BeIdle(float time) 
	{
		delayTime = time;
	}
	
	/* Gets any position way out from our teammate, so we both create
	 * space between us and make it harders for the oppoent to block our shots */
	private void GetOpen (Ball ball)
	{
		if(playerAgent.HasTarget)
			return;
		
		// 7 of 10 calls look for an open spot; the rest idle for 0.2–0.8 s.
		if(Random.Range(0, 10) > 2)
		{
			// Up to 500 samples try to land at least 13 units from the teammate. If none does, the
			// last sample is used anyway. Random.Range(1,3) gives 1 or 2.
			int attempts = 500;
			
			Vector3 newPos;
			
			float minTeammateDistance = 13f;
				
			// Find a pos that's a nice distance away from our teammate, and isn't too extreme..
			do {
				newPos = bot.SensibleShotLocation((Random.Range(1,3)));
				attempts--;
			} while(Vector3.Distance(player.Teammate.transform.position, newPos) < minTeammateDistance && attempts > 0);
			
			
			playerAgent.SetTargetPos (newPos, arrivedAtTarget);
		} else {
			BeIdle(Random.Range(0.2f, 0.8f));
		}
		
	}
	
	/// <summary>
	/// Stands guardDistance (4 units) from the attacker toward the attacker's basket. On Easy, 1
	/// call in 3 shrinks that to 40–80%.
	/// </summary>
	Vector3 GuardTarget (Player p)
	{
		float guardDistance = defenseDistanceX;
		
		if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy && Random.Range(0,3) == 0)
			guardDistance *= Random.Range(0.4f, 0.8f);
		
		// Set our position dead equal to theirs sorta...
		Vector3 position = targetPlayer.IsMoving() ? PredictedPlayerPos(p) : p.transform.position;
		
		// Have us align ourselves near their opponents hoop, so the 
		// 'Guarding' feeling is much better than just circling them around...
		Vector3 dir = (p.TargetBasket.transform.position - p.transform.position).normalized;
		
		return Court.ConstrainToCourt(position + dir*guardDistance, 5);
	}
	
	private void GetCurrentSideAndPressure (ref SidesState side, ref Pressure pressure) 
	{
		Ball ball = player.HoldingBall != null ? player.HoldingBall : SingletonScript<BallManager>.i.MainBall;
		
		if(ball == null) {
			side = SidesState.NoPossession;
			return;
		}
			
		// With no active game clock, 10 s is used so the under-2 s check can't trigger.
		float time = SingletonScript<CourtManager>.i.GameClockActive ? SingletonScript<CourtManager>.i.GameClock : 10f;
		float shotTime = SingletonScript<CourtManager>.i.ShotClock;
		
		// Work out who has possession of the ball, and if anyone has one, work out the
		// boolean about it being our players ball, and otherworlds...
		if(SingletonScript<CourtManager>.i.GameOn)
		{
			// && binds tighter than ||. Pressure is High when an opponent is nearby, or in
			// QuickShoot when either clock is under 2 s.
			if(SingletonScript<GameManager>.i.GameType == GameType.QuickShoot && (shotTime < 2f || time < 2f) || bot.OpponentNearby())
				pressure = Pressure.High;
			else 
				pressure = Pressure.Medium;
		} 
		else {
			pressure = Pressure.None;
		}
		
		// Work out who has possession, and who we are from here on out.
		bool looseBall = ball.state == Ball.State.Free || ball.state == Ball.State.Shooting;
		bool ourBall = ball.Owner != null && ball.Owner.gameObject == bot.gameObject;
		bool fromTeammate = ball.Owner != null && ball.Owner.TeamNum == player.TeamNum;
		
		if(looseBall)
			side = SidesState.NoPossession;
		else if(ourBall || fromTeammate)
			side = SidesState.Offense;
		else
			side = SidesState.Defense;
	}
	
	float MultiplierForPressure (Pressure p) 
	{
		if(p == Pressure.High)
			return 1f;
		else if(p == Pressure.Medium)
			return 1f;
		else if(p == Pressure.None)
			return (0.6f) + Random.Range(-0.05f, 0.05f);
		return 1f;
	}
	
	/* Forces a shot no matter what, whether we have a good range or not.
	 * 
	 * Param: Should be scored. */
	private void ForceShot (bool willScore)
	{
		bot.ForceShot(willScore);
		timeUntilNextDecision = Random.Range(1f, 5f);
	}
	
	/* ---------------------------------------------------
	 *	Get the ball
	 * --------------------------------------------------- 
	 */
	
	private void GetBall(Ball ball)
	{
		//calculate the difference, or our current distance from targetPlayer.
		if(player.Teammate != null) 
		{
			// The ball is left to a teammate who is closer to it.
			if((ball.transform.position - player.Teammate.transform.position).sqrMagnitude < (ball.transform.position - botTransform.position).sqrMagnitude)
				return;
		}
		
		// No retargeting within 0.2 s of setting a target, so the chase path isn't rebuilt on
		// every decision.
		if(playerAgent.HasTarget && playerAgent.TimeOnTarget < 0.2f)
			return;
		
		playerAgent.SetTargetBall(ball, null);
	}
	
	/* -----------------------------------------------------
	 * 	Moving to your shooting area AI.
	 * -----------------------------------------------------
	 */
	/// <summary>
	/// Move towards the target, relative to position and such.
	/// </summary>
	public void MoveWithBall (Ball ball)
	{
		bool shouldPass = false;
			
		// Sometimes this player should pass to his teammates..
		// How often his teammate should pass is based on the situation at hand.
		if(!player.IsMoving() && Random.Range(0,30) == 0 && 
			player.Teammate != null && !player.Teammate.IsMoving())
		{
			bot.Pass();
		}
		
		// Do we dunk?
		int dunkedChance = 15;
		
		if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy)
			dunkedChance = 30;
		else if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Hard)
			dunkedChance = 10;
		
		if(player.CanDunk(true) && Random.Range(0,dunkedChance) == 0) 
		{
			bot.ForceDunk();
		}
		
		Vector3 position = bot.SensibleShotLocation(2);
		
		if(!shouldPass) 
		{
			// Randomize how far out we'd shood the ball..
			position = bot.SensibleShotLocation((Random.Range(2,4)));
		}
		
		if(Court.GetPlacement(player) == ShotPlacement.Backcourt)
			position = RandomBackcourtToFrontPosition();
		
		playerAgent.SetTargetPos(position, arrivedAtTarget);
	}
	Vector3 RandomBackcourtToFrontPosition () 
	{
		// From the backcourt the target is x = CourtSide, z at ±32% of court depth, chosen by coin
		// flip.
		if(Random.Range(0,2) == 0)
			return new Vector3(player.CourtSide, 0f, Court.current.depth*.32f);
		return new Vector3(player.CourtSide, 0f, Court.current.depth*-.32f);
	}
	
	/// <summary>
	/// Smoothing state kept between calls. Each call moves 2·deltaTime of the way, e.g. about 3.3%
	/// per call at 60 fps.
	/// </summary>
	Vector3 predictedPlayerPos;
	Vector3 PredictedPlayerPos (Player p) 
	{
		// Work out the players position 1 second from now..
		Vector3 target = p.transform.position + p.MovementDir()*p.CurrentSpeed*1f;
		predictedPlayerPos = Vector3.Lerp(predictedPlayerPos, target, 2f*Time.deltaTime);
		return predictedPlayerPos;
	}
	
	Vector3 BallTargetPos (Ball b) 
	{
		// Work out the ball's position 1/10 of a second from now...
		
		Vector3 velocity = new Vector3(b.Rigidbody.velocity.x, 0f, b.Rigidbody.velocity.z);
		return b.transform.position + velocity*0.1f;
	}
	
	private void ChangeTeamEvent (int teamNum)
	{
		// When another team becomes active, this bot guards that team's player in the same slot:
		// even PlayerNum takes the first, odd the second. Otherwise it guards the other team, with
		// team numbers 0 and 1.
		if(player.TeamNum != teamNum) // We are now on this team...
		{
			targetPlayer = player.PlayerNum % 2 == 0 ? 
				SingletonScript<CourtManager>.i.FirstPlayerForTeam(teamNum) :
				SingletonScript<CourtManager>.i.SecondPlayerForTeam(teamNum);
		} else { // We're on the active team!
			targetPlayer = player.PlayerNum % 2 == 0 ? 
				SingletonScript<CourtManager>.i.FirstPlayerForTeam(teamNum == 0 ? 1 : 0) :
				SingletonScript<CourtManager>.i.SecondPlayerForTeam(teamNum == 0 ? 1 : 0);
		}
		
		// This is just used if your like... ugh, just to make sure...
		player.playerAnimator.SetIdle(0);
		// The new possession is decided on at once; the pause after a shot ends with its possession.
		timeUntilNextDecision = 0f;
	}
}
