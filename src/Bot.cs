/*
 * Runs a computer-controlled Player whose Player and PlayerAgent live on the same GameObject; a
 * NormalBotAI is added if none was assigned, and Update and IK callbacks are forwarded to it. The
 * AI chooses, and this class offers it actions (block, steal, pass, dunk, shoot), most of which
 * clear the agent's target before acting, plus queries about court position and nearby opponents.
 * StartThinking and StopThinking set the flag exposed as IsThinking. In arcade one-on-one the bot
 * starts thinking on its own once the main ball has an owner, and a separate endless loop taunts
 * at random intervals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents computer opponents.
/// </summary>
public class Bot : MonoBehaviour
{
	private Player player;
	private PlayerAgent playerAgent;
	private bool isThinking;
	public BotAI botAI;

	public Player Player { get { return player; } }
	public PlayerAgent PlayerAgent { get { return playerAgent; } }
	public bool IsThinking { get { return isThinking; } }

	void Awake() 
	{
		player = gameObject.GetComponent<Player>();
		playerAgent = gameObject.GetComponent<PlayerAgent>();
		isThinking = false;

		if(botAI == null)
			botAI = gameObject.AddComponent<NormalBotAI>();
	}

	IEnumerator Start()
	{
		// Setup runs in Start, after this object's Awake, so player, playerAgent and botAI are
		// already assigned.
		botAI.Setup(this);
		if(SingletonScript<GameManager>.Exists() && 
			SingletonScript<GameManager>.i.GameType == GameType.ArcadeOneOnOne) {
				// Polled once per frame, so the bot stays idle until someone holds the main ball.
				while(SingletonScript<BallManager>.i.MainBall.Owner == null)
					yield return null;
				StartThinking();
			}

		StartCoroutine(TauntHelper());
	}

	public void StartThinking()
	{
		isThinking = true;
		SetSpeed(1f);
	}

	void SetSpeed(float mult = 1f)
	{
		// The factor is 1 for any level not listed, else 1.3, 1.45 or 1.6; e.g. speedAbility 0.5
		// on Hard gives 0.8, which speedRange.Lerp turns into BaseSpeed.
		float difficultyMult = 1f;
		if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy)
			difficultyMult = 1.3f;
		else if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Medium)
			difficultyMult = 1.45f;
		else if(SingletonScript<GameManager>.i.difficulty == GameDifficulty.Hard)
			difficultyMult = 1.6f;
				
		player.BaseSpeed = SingletonScript<CharacterManager>.i.speedRange.Lerp(
			player.speedAbility * difficultyMult);
	}

	IEnumerator TauntHelper()
	{
		while(true) {
			yield return new WaitForSeconds(Random.Range(10f, 60f));
			// Uses the ball this player holds if any, otherwise the main ball.
			Ball ball = (player.HoldingBall != null) ? player.HoldingBall : 
				SingletonScript<BallManager>.i.MainBall;
			bool ourTeamHasTheBall = (ball.Owner != null && ball.Owner.TeamNum == player.TeamNum);

			// Taunts only when a teammate, not this player, holds the ball and is not passing;
			// otherwise the loop just waits again.
			if(ourTeamHasTheBall && (ball.Owner != player) && !ball.Owner.IsPassing())
				player.Taunt(-1, true);
		}
	}


	public void StopThinking()
	{
		// Besides clearing the flag, the agent target is dropped and DidMove reset so the player
		// stops moving.
		isThinking = false;
		playerAgent.ClearTarget();
		player.DidMove = false;
	}

	void Update() 
	{
		botAI.UpdateAI(this);
	}

	void OnAnimatorIK()
	{
		botAI.AnimatorIK();
	}

	public void Block(Player p)
	{
		playerAgent.ClearTarget();
		player.FacePosition(p.transform.position);
		player.Block(false);
	}

	public void Pass()
	{
		playerAgent.ClearTarget();
		player.Pass();
	}

	public void Steal(Player p)
	{
		playerAgent.ClearTarget();
		player.FacePosition(p.transform.position);
		player.Steal(false);
	}

	public void Dunk()
	{
		playerAgent.ClearTarget();
		player.Dunk();
	}

	public void ForceDunk()
	{
		bool willScore = false;
		// Random.Range with ints excludes the upper bound. Easy scores 1 time in 2; Medium or
		// harder scores 3 times in 4.
		if(SingletonScript<GameManager>.i.difficulty <= GameDifficulty.Easy)
			willScore = Random.Range(0, 2) == 0;
		else if(SingletonScript<GameManager>.i.difficulty >= GameDifficulty.Medium)
			willScore = Random.Range(0, 4) > 0;

		// The outcome is set after Dunk, on whatever ball HoldingBall returns at that point.
		player.Dunk();
		player.HoldingBall.SetShotWillScore(willScore);
	}

	public void ForceShot(bool willScore)
	{
		playerAgent.ClearTarget();
		ForceShotB(Vector3.zero, willScore);
	}

	public void ForceShotB(Vector3 jumpVel, bool score)
	{
		// When the player cannot shoot, nothing happens, not even the jump.
		if(!player.CanShoot())
			return;

		StartCoroutine(ShootHelper(jumpVel, score));
	}

	IEnumerator ShootHelper(Vector3 jumpVel, bool score)
	{
		player.ShootJump(jumpVel);
		// The release comes 0.02 s after the animation's perfect-shot time, counted from the jump.
		yield return new WaitForSeconds(SingletonScript<AnimationManager>.i.perfectShotTime + 0.02f);
		player.ShootRelease(score, 0.8f);
	}

	public bool NearbyOpponentTryingToSteal()
	{
		Player closest = player.ClosestOpponent();
		if(closest == null)
			return false;
		// Within 6 units and in the Stealing state.
		return (Vector3.Distance(closest.transform.position, transform.position) < 6f) && 
			closest.State == PlayerAnimator.State.Stealing;
	}

	public Vector3 SensibleShotLocation(int forPoints)
	{
		// Draws random positions on this team's side until one is worth forPoints, up to 10
		// redraws.
		Vector3 shotPosition = Court.RandomPosition(player.TeamNum, true);
		int worth = Court.CalculateShotWorth(shotPosition, player.TeamNum);
		int attempts = 0;
		bool teammateFarEnough = (player.Teammate != null) && 
			((player.Teammate.transform.position - shotPosition).sqrMagnitude > 8f*8f);
		// The loop also ends as soon as the current candidate lies more than 8 units from the
		// teammate, whatever its worth; with no teammate that test is always false.
		while(worth != (forPoints)) {
			if(attempts >= 10 || teammateFarEnough)
				break;
			shotPosition = Court.RandomPosition(player.TeamNum, true);
			teammateFarEnough = (player.Teammate != null) && 
				((player.Teammate.transform.position - shotPosition).sqrMagnitude > 8f*8f);
			worth = Court.CalculateShotWorth(shotPosition, player.TeamNum);
			attempts++;

			float maxRimDistance = 18f;
			Vector3 flatShotPosition = shotPosition;
			flatShotPosition.y = 0;
			bool farFromRim = (flatShotPosition - player.TargetBasket.RimEdgePosition()).sqrMagnitude > maxRimDistance*maxRimDistance;
			// Positions more than 18 units from the rim edge (ignoring height) get worth 10, which
			// keeps the search going unless forPoints is 10.
			if(farFromRim)
				worth = 10;
		}

		return shotPosition;
	}

	public bool OnShootingCourtSide()
	{
		// Team 0 shoots on the positive-x half and team 1 on the negative-x half; x exactly 0, or
		// any other team, gives false.
		if(player.TeamNum == 0) {
			if(transform.position.x > 0)
				return true;
		} 
		if(player.TeamNum == 1) {
			if(transform.position.x < 0)
				return true;
		}

		return false;
	}

	public bool AtGoodShootingLocation()
	{
		// Good means a shot from the current spot is worth exactly 2.
		return Court.CalculateShotWorth(player) == 2;
	}

	public List<Player> PlayersInPath(Vector3 dir, bool opponentsOnly = false)
	{
		// Only colliders on layer 8 count, along a 20-unit ray from the bot in direction dir.
		LayerMask mask = 1 << 8;
		List<Player> players = new List<Player>();
		RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, dir), 20f, mask);
		foreach(RaycastHit hit in hits) {
			Player p = hit.collider.gameObject.GetComponent<Player>();
			if(opponentsOnly) {
				if(p.TeamNum != player.TeamNum)
					players.Add(p);
			} else {
				players.Add(p);
			}
		}

		return players;
	}

	public bool IsOpenWithBall()
	{
		return player.HoldingBall != null && !OpponentNearby();
	}

	public bool OpponentNearby()
	{
		Player closestOpponent = player.ClosestOpponent();
		if(closestOpponent == null)
			return false;

		// Squared distance against 25, so nearby means within 5 units.
		return (closestOpponent.transform.position - transform.position).sqrMagnitude < 5f * 5f;
	}

	public bool OpponentIsShootingAndFurtherAway()
	{
		Ball ball = SingletonScript<BallManager>.i.MainBall;
		Basket activeTeamBasket = Basket.BasketForActiveTeam();
		if(ball.Owner == null)
			return false;

		// True when the bot is nearer than the ball to the basket returned by
		// Basket.BasketForActiveTeam and within 12 units of the ball.
		if(Vector3.Distance(activeTeamBasket.transform.position, transform.position) < 
			Vector3.Distance(activeTeamBasket.transform.position, ball.transform.position) && 
			Vector3.Distance(ball.transform.position, transform.position) < 12f)
		{
			return true;
		}

		return false;
	}

	public bool CanRunAndDunk()
	{	
		return false;
	}
}
