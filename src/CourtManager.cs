/*
 * Runs the match state for a court: left and right scores, the active team with its shot clock,
 * and a game clock that Update counts down while GameOn is set and the game is not paused.
 * Gameplay code reports shots, scores, misses, blocks and stuns through its methods, and these
 * raise static events for listeners. Arcade possession changes run as coroutines that lock every
 * player, walk the ball to one of them and then free everyone. For Hotspots it picks spawn points
 * from court children and remembers used ones so they are not picked twice. Reset runs on enable,
 * on level load and on court load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CourtManager : SingletonScript<CourtManager>
{
	public DunkSpot dunkSpotPrefab;
	public GameObject ballGlowPrefab;
	
	bool gameOn;
	public bool GameOn { get { return gameOn; } set { gameOn = value; } }
	
	Basket leftBasket;
	public Basket LeftBasket { get { return leftBasket; } }
	
	Basket rightBasket;
	public Basket RightBasket { get { return rightBasket; } }
	
	int leftScore;
	public int LeftScore { get { return leftScore; } set { leftScore = value; } }
	
	int rightScore;
	public int RightScore { get { return rightScore; } set { rightScore = value; } }
	
	/// <summary>
	/// -1 means no team has possession. NewGame sets it back to -1, and SetActiveTeam treats any
	/// other value as a change of team.
	/// </summary>
	int activeTeam = -1;
	public int ActiveTeam { get { return activeTeam; } set { activeTeam = value; } }
	
	float shotClock;
	public float ShotClock { get { return shotClock; } set { shotClock = value; } }
	
	/// <summary>
	/// Number of seconds the shot clock is set back to whenever the active team changes or
	/// ResetShotClock runs.
	/// </summary>
	float shotClockLength = 18f;
	
	float gameClock;
	public float GameClock { get { return gameClock; } set { gameClock = value; } }
	
	bool gameClockActive;
	public bool GameClockActive { get { return gameClockActive; } set { gameClockActive = value; } }
	public float aroundTheWorldGameTime = 90;
	
	
	public AudioCrumb buzzerCrumb;
	public AudioCrumb clockTickCrumb;
	public AudioCrumb missCrumb;
	public AudioCrumb giveCoinsCrumb;
	
	
    /// <summary>
    /// Shoot raises this without a null check, so a listener must be attached before Shoot is
    /// called.
    /// </summary>
    public static event System.Action<Player, Ball, ShotType> shootEvent;
	
    /// <summary>
    /// Listeners receive the points after any powerup multiplier is applied, which is not the value
    /// added to the team totals.
    /// </summary>
    public static event System.Action<Player, Ball, int, ShotType> scoreEvent;
	
    public static event System.Action<Player, Ball, int, ShotType> missEvent;
	
	public static event System.Action<Player, Ball> blockEvent;
	
	public static event System.Action<Player, Ball> stunEvent;
	
    public static event System.Action<int> changeActiveTeamEvent;
	
	/// <summary>
	/// Fires once per countdown, because Update clears gameClockActive in the same step.
	/// </summary>
	public static event System.Action gameClockExpiredEvent;

	/// <summary>
	/// Subscribing here means a court loaded later also triggers Reset. OnDisable removes the
	/// handler.
	/// </summary>
	void OnEnable()
	{
		Court.loadedCourtEvent += loadedCourtEvent;
		Reset();
	}
	
	void OnDisable()
	{
		Court.loadedCourtEvent -= loadedCourtEvent;
	}
	
	public override void OnLevelWasLoaded()
	{
		base.OnLevelWasLoaded();
		Reset();
	}
	
	void loadedCourtEvent(string courtLocationName)
	{
		Reset();
	}
	
	/// <summary>
	/// Leaves the game stopped with zero scores and no used spots. It also cancels every coroutine
	/// on this object, including a possession handoff in progress. Baskets are found by tag, and if
	/// a tag is missing the previous reference is kept.
	/// </summary>
	public void Reset()
	{
		gameClockActive = false;
		gameOn = false;
		leftScore = rightScore = 0;
		spotsUsed.Clear();
		StopAllCoroutines();
		
		if(GameObject.FindWithTag("Right Basket")) { rightBasket = GameObject.FindWithTag("Right Basket").GetComponent<Basket>(); }
		if(GameObject.FindWithTag("Left Basket")) { leftBasket = GameObject.FindWithTag("Left Basket").GetComponent<Basket>(); }
	}
	
	/// <summary>
	/// Reads the game type first, then refills both spot lists from the current court's "Hotspots"
	/// and "Hotspots (Hard)" children. GameOn is left false here, so Update does nothing until it
	/// is set true.
	/// </summary>
	public void NewGame()
	{
		GameType gameType = GameManager.i.GameType;
		Reset();
		
		spots.Clear();
		spotsHard.Clear();
		
		Transform spotsParent = Court.current.Location("Hotspots");
		Transform spotsHardParent = Court.current.Location("Hotspots (Hard)");
		
		// The hard list is filled only when the normal hotspot parent exists.
		if (spotsParent!=null)
		{
			foreach (Transform spot in spotsParent)
			{
				spots.Add(spot);
			}
			foreach (Transform spot in spotsHardParent)
			{
				spotsHard.Add(spot);
			}
		}
		
		// fx
		if(GameManager.i.PracticeGame) { Instantiate(GameManager.i.practicePrefabs[0]); }
		
		if(GameManager.i.ArcadeGame)
		{
			//Add a tad to account for the lag
			gameClock = GameManager.i.arcadeGameLength+.99f;
			shotClock = shotClockLength;
			
		} else if (GameManager.i.HotspotsGame) {
			
			ResetGameClock();
			
		} else if (gameType == GameType.AroundTheWorldMP) {
			
			ResetGameClock();
			
		} else if (gameType == GameType.ShootoutMP) {
			
			ResetGameClock();
			
		} else if (gameType == GameType.Practice) {
			
		}
		
		activeTeam = -1;
		
		leftScore = rightScore = 0;
		
		if(gameType == GameType.Arcade) {
			
		} else if (gameType == GameType.ArcadeOneOnOne) {
			
			// Only the one-on-one arcade mode creates its ball here, one unit above the origin.
			BallManager.i.CreateBall(Vector3.up);
		}
	}
	
	void Update()
	{
		if (!gameOn || GameManager.i.Paused) { return; }
		
		if(GameManager.i.ModeUsesClock())
		{
			if (gameClockActive)
			{
				// In the last seconds it finds which whole second the clock crosses this frame and
				// plays one tick for it. For example, 3.02 falling to 2.99 crosses c = 3, giving
				// volume InverseLerp(16, 1, 3) = 13/15 ≈ 0.87. Crossing 1 gives full volume, so
				// the ticks grow louder toward zero. The break keeps it to one tick per frame.
				if (gameClock < 11)
				{
					float a = gameClock;
					float b = gameClock - Time.deltaTime * Time.timeScale;
					for (float c = 1; c < 12; c++)
					{
						if      (a > c && b <= c)
						{
							clockTickCrumb.volume = Mathf.InverseLerp(16, 1, c);
							clockTickCrumb.Play();
							break;
						}
					}
				}

				gameClock -= Time.deltaTime * Time.timeScale;
				
				// At expiry the clock is clamped to 0, the buzzer plays and the event fires.
				// Clearing gameClockActive means this branch runs only once until the clock is
				// started again.
				if (gameClock < 0)
				{
					buzzerCrumb.Play();
					 
					gameClock = 0;
					
					if (gameClockExpiredEvent != null) { gameClockExpiredEvent(); }
					gameClockActive = false;
				}
			}
		}
	}


	public void Shoot(Player player, Ball ball, ShotType shotType)
    {
      	shootEvent(player, ball, shotType);
    }	
	
	public void Score(Player player, Ball ball, int points, ShotType shotType)
	{
		// PowerupManager's multiplier, cast to int, scales only the value passed to scoreEvent.
		// Basket effects, team totals and the network packet all use the raw points. For example,
		// a 3-pointer under a 2× multiplier sends 6 to listeners but adds 3 to the team score.
		int mult = SingletonScript<PowerupManager>.Exists()? (int)SingletonScript<PowerupManager>.i.ScoreMultiplier() : 1;
		
		scoreEvent(player, ball, points*mult, shotType);
		
		// A null player skips the basket effects and the totals. Team 0 scores for the left side
		// and any other team scores for the right.
		if(player)
		{
			// The sway is told whether this was a three-pointer and whether it was a dunk.
			player.TargetBasket.ScoreSway(points == 3, shotType == ShotType.Dunk);
			player.TargetBasket.ScoreEffect();
			
			if (player.TeamNum == 0) { SingletonScript<CourtManager>.i.LeftScore += points;}
			else                     { SingletonScript<CourtManager>.i.RightScore += points; }
		}
		
		// if we scored, send it to the other client too
		if(SingletonScript<MultiplayerGameManager>.i.multiplayerGame)
		{
			// Only the client that owns the scoring player sends, so each basket is sent once. The
			// field order (SCORE, player number, points, shot type) must match the receiving side.
			if(player && SingletonScript<PlayerManager>.i.MainPlayer.PlayerNum == player.PlayerNum)
			{
				ByteStream packet = new ByteStream();
				packet.Serialize((int)PacketType.SCORE);
				packet.Serialize(player.PlayerNum);
				packet.Serialize(points);
				packet.Serialize((int)shotType);
				MultiplayerManager.SendPacket(packet.Bytes, true);
			}
		}
	}
	
	public void Miss(Player player, Ball ball, int points, ShotType shotType)
	{
		missEvent(player, ball, points, shotType);
		
		// The basket sway and the stop of replay recording happen only when a player is given.
		if(player != null)
		{
			player.TargetBasket.MissSway();
			if(ReplayManager.Exists()) { ReplayManager.i.StopRecording(); }
		}
	}

	public void Stun(Player player, Ball ball) {
		// Ignored when no game is running; Block does the same.
		if (!gameOn) { return; }
		
		if (stunEvent != null) { stunEvent(player, ball); }
	}
	
	public void Block(Player player, Ball ball) {
		if (!gameOn) { return; }
		
		if (blockEvent != null) { blockEvent(player, ball); }
	}
	
	/// <summary>
	/// Acts only on a real change. Setting the same team again neither resets the shot clock nor
	/// raises changeActiveTeamEvent.
	/// </summary>
	public void SetActiveTeam(int teamNum)
	{
		if (activeTeam != teamNum) {
			activeTeam = teamNum;
			
			shotClock = shotClockLength;
			if (changeActiveTeamEvent!=null) {
				changeActiveTeamEvent(teamNum);
			}
		}
	}
	
	/// <summary>
	/// Team 0 reads the left score; every other number, including -1, reads the right.
	/// </summary>
	public int ScoreForTeam(int team)
	{
		if(team == 0) { return leftScore; }
		else          { return rightScore; }
	}
	
	public int GetActiveTeam()
	{
	
		return activeTeam;
	}
	
	/// <summary>
	/// Returns the first player on the team in PlayerManager's list order, or null if there is
	/// none.
	/// </summary>
	public Player FirstPlayerForTeam(int teamnum)
	{
		foreach (Player player in SingletonScript<PlayerManager>.i.Players)
		{
			if (player.TeamNum == teamnum)
			{
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the second matching player in list order, or null when the team has fewer than two.
	/// count holds how many matches have been passed.
	/// </summary>
	public Player SecondPlayerForTeam(int teamnum)
	{
		int count = 0;
		foreach (Player player in SingletonScript<PlayerManager>.i.Players)
		{
			if (player.TeamNum == teamnum)
			{	
				if (count == 1)
				{
					return player;
				}
				count++;
			}
		}
		return null;	
	}
		
	/*ARCADE*/
	
	/*Give the other team the ball after the taunt*/
	public void TauntAndGiveTeamBall(Player player, int teamnum, bool expiredShotClock, bool showReplay)
	{
		// Does nothing once the game clock is at or below 0.01 seconds, so no handoff starts after
		// time has run out.
		if (gameClock <= 0.01f) { return; }
		
		StartCoroutine(TauntAndGiveTeamBallHelper(player, teamnum, expiredShotClock, showReplay));
	}
	
	/// <summary>
	/// Stops every bot and locks every player, then waits one second. It then polls each frame
	/// until the taunting player is grounded and neither dunking nor landing, and after that runs
	/// the handoff to completion.
	/// </summary>
	IEnumerator TauntAndGiveTeamBallHelper(Player player, int teamnum, bool expiredShotClock, bool showReplay)
	{
		//Stop other players and prevent them from having control while the taunt is taking place.
		foreach (Player p in SingletonScript<PlayerManager>.i.Players)
		{
			Bot bot = p.GetComponent<Bot>();
			if(bot) { bot.StopThinking(); }
			
			p.SetControlState(PlayerAgent.MovementType.Locked);
			p.PlayerAgent.ClearTarget();
		}
		
		yield return new WaitForSeconds(1f);
		
		//Don't Give Ball until player stops dunking or landing
		while(player.IsDunking() || player.IsLanding() || !player.characterController.isGrounded) { yield return null; }
		
		yield return StartCoroutine(GiveTeamBallHelper(teamnum, expiredShotClock));
	}
	
		/*Give team ball, making sure the ball slowly moves over to one of their players before the 
	shotclock starts*/
	public void GiveTeamBall(int teamnum, bool expiredShotClock)
	{
		StartCoroutine(GiveTeamBallHelper(teamnum, expiredShotClock));
	}
	
	/// <summary>
	/// The second player on the team fetches the ball while the first moves to its default spot; in
	/// one-on-one the first player fetches. Everyone else heads to defensive spots, and all players
	/// move at 1.2× base speed. After the fetcher arrives, about 1.1 seconds of waits pass before
	/// control returns.
	/// </summary>
	IEnumerator GiveTeamBallHelper(int teamnum, bool expiredShotClock)
	{
		Ball ball = BallManager.i.MainBall;
		List<Player> players = SingletonScript<PlayerManager>.i.Players;
		Player playerToFetchBall = SecondPlayerForTeam(teamnum);
		Player primaryPlayer = FirstPlayerForTeam(teamnum);
		
		if(GameManager.i.GameType == GameType.ArcadeOneOnOne)
		{
			playerToFetchBall = primaryPlayer;
		}
		
		SingletonScript<GameCamera>.i.FollowingPlayer = playerToFetchBall;
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowingPlayer);
		
		// zoom player to reposition camera
		CameraUtilities.ZoomCamera(Camera.main.fieldOfView, 
									SingletonScript<GameCamera>.i.FOVForMode(), 
									.6f); 
		
		//Make ball free unless we already own it
		if(ball.Owner != null && ball.Owner != playerToFetchBall)
		{
			ball.Free();
		}
		
		//Setup where the players should go
		for(int i = 0; i < players.Count; i++)
		{
			if(players[i] == playerToFetchBall)
			{
				players[i].SetControlState(PlayerAgent.MovementType.Locked);
				players[i].SetTarget(ball, playerAtPointWithBallCallback);
			}
			else if (players[i] == primaryPlayer)
			{
				Vector3 basePos = players[i].GetDefaultCourtPos();
				players[i].SetControlState(PlayerAgent.MovementType.Locked);
				// The random z offset of up to 5 units either way varies where the receiver
				// stands.
				players[i].SetTarget(null, new Vector3(basePos.x, basePos.y, basePos.z+Random.Range(-5f, 5f)), playerAtPointCallback); 
			}
			else
			{
				Vector3 basePos = players[i].GetDefensiveCourtPos();
				players[i].SetControlState(PlayerAgent.MovementType.Locked);
				players[i].SetTarget(null, basePos, defendingPlayersCallback);
			}
			players[i].SetMovementSpeed(players[i].BaseSpeed*1.2F);
		}

		// Ball collisions are switched off here with the fetcher passed along, and switched back
		// on once the fetcher arrives.
		SingletonScript<PlayerManager>.i.IgnoreBallCollisions(ball, true, playerToFetchBall);
		if(ball.Owner != playerToFetchBall) { ball.Free(); }
		
		//Set Active Team
		SetActiveTeam(teamnum);
		
		//Wait for player to arrive (4 sec safe time)
		float timePassed = 0;
		// Polls each frame until the fetcher holds the ball. After more than 4.2 seconds (5 − 0.8)
		// it makes the ball follow the player instead and stops waiting.
		while(playerToFetchBall.HoldingBall == null)
		{
			//If the ball is HELLA far away.
			if(timePassed > (5F-.8F))
			{
				ball.Follow(playerToFetchBall);
				break;
			}
			timePassed += Time.deltaTime;
			yield return null;
		}
		
		// let's just make the ball shake a little bit at the end to make it feel better
		playerToFetchBall.Idle();
		// Idle drops the arrival callback, which a grab (a one-shot animation) kept from running.
		playerAtPointWithBallCallback(playerToFetchBall);
		playerToFetchBall.playerAnimator.SetIdle(3);
		SingletonScript<PlayerManager>.i.IgnoreBallCollisions(ball, false);
		yield return new WaitForSeconds(.1F+.5F); // .5s is the time for the idle animation to take effect above
		
		playerToFetchBall.playerAnimator.SetIdle(0);
		yield return new WaitForSeconds(.1F);
		
		//Move Player a bit to make ball readjust (looks more natural)
		if(GameManager.i.GameType == GameType.Arcade)
		{
			// Only plain Arcade plays the pass motion; one-on-one skips it.
			playerToFetchBall.Pass();
		}
		
		yield return new WaitForSeconds(.4F);
		
		// The camera returns to the main player and zooms to the mode's field of view over 0.8
		// seconds.
		SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowingPlayer);
		
		CameraUtilities.ZoomCamera(Camera.main.fieldOfView, 
									SingletonScript<GameCamera>.i.FOVForMode(), 
									.8F);
		
		//Make players free to move
		for(int i = 0; i < players.Count; i++)
		{
			// Bots resume and every player is set free to move, which ends the handoff.
			Bot bot = players[i].GetComponent<Bot>();
			if(bot) { bot.StartThinking(); }
			
			players[i].SetControlState(PlayerAgent.MovementType.Free);
		}
	}
	
	void playerAtPointWithBallCallback(Player player)
	{
		// Turns the fetcher toward the world origin.
		player.FacePosition(Vector3.zero);
	}
	
	void playerAtPointCallback(Player player)
	{
		// The receiver faces x = 80 × −CourtSide and defenders face the opposite sign. For
		// CourtSide 1 that is x = −80 for the receiver and x = 80 for defenders.
		player.FacePosition(new Vector3(80*-player.CourtSide, 0, 0));
	}
	
	void defendingPlayersCallback(Player player)
	{
		player.FacePosition(new Vector3(80*player.CourtSide, 0, 0));
	}
	/// <summary>
	/// Returns the first opposing player, in list order, within 5 units (squared distance under 25)
	/// who is not passing and not in a one-shot animation, though a taunt still counts. Returns
	/// null if there is none.
	/// </summary>
	public Player PushPlayer(Player p)
	{
		foreach (Player otherPlayer in SingletonScript<PlayerManager>.i.Players)
		{
			if (p.TeamNum == otherPlayer.TeamNum)                             { continue; }
			if (otherPlayer.playerAnimator.PlayingOneShotAnimation() && !otherPlayer.IsTaunting()) { continue; }
			
			Vector3 delta = p.transform.position - otherPlayer.transform.position;
			if (delta.sqrMagnitude < 5*5 && !otherPlayer.IsPassing()) { return otherPlayer; }
		}
		return null;
	}
	
	/// <summary>
	/// Checks players of any team within 5 units of the point and skips those playing a one-shot
	/// animation.
	/// </summary>
	public Player PushPlayer(Vector3 position)
	{
		foreach(Player otherPlayer in SingletonScript<PlayerManager>.i.Players)
		{
			Vector3 delta = position - otherPlayer.transform.position;
			if (delta.sqrMagnitude < 5*5 && !otherPlayer.playerAnimator.PlayingOneShotAnimation()) 
				{ return otherPlayer; }
		}
		return null;
	}
	
	/*SPAWNING COINS FOR HOTSPOTS*/
	
	List<Transform> spots = new List<Transform>();
	List<Transform> spotsHard = new List<Transform>();
	/// <summary>
	/// Holds the positions already handed out. ContainsSpot compares against it, and Reset and
	/// ClearSpotsUsed empty it.
	/// </summary>
	List<Vector3> spotsUsed   = new List<Vector3>();
	
	/// <summary>
	/// Picks and records a spot the way SpawnSpotPos does, but places the coin at the right
	/// basket's rim centre. Random.Range(0,2) returns 0 or 1, so the coin is worth 5 or 1 with even
	/// odds.
	/// </summary>
	public Coin SpawnCoin()
	{
		Coin coinPrefab = SingletonScript<HotspotsGameManager>.i.coinPrefab;
		
		Vector3 pos = SpawnSpotPos(false);
		Coin newCoin = Instantiate(coinPrefab, SingletonScript<CourtManager>.i.RightBasket.RimCenterPosition(), Quaternion.identity);
		newCoin.SetValue(Random.Range(0,2) == 0 ? 5 : 1);
		
		return newCoin;
	}
	
	public DunkSpot SpawnDunkSpot()
	{
		Vector3 pos = SpawnSpotPos(false);
		return Instantiate(dunkSpotPrefab, pos, Quaternion.identity);
	}
	
	/// <summary>
	/// Draws random spots up to 500 times until one is not within ContainsSpot's tolerance of a
	/// used one. When hard is set, the pick from the hard list replaces the normal one. The
	/// position is recorded only in Hotspots games, and it is returned even when the attempts run
	/// out.
	/// </summary>
	public Vector3 SpawnSpotPos(bool hard)
	{
		int safe = 500;
		int spotCount  = spots.Count;
		int hardSpotCount = spotsHard.Count;
		Vector3 pos;
		
		do
		{
			pos = spots[Random.Range(0,spotCount)].position;
			if (hard) { pos = spotsHard[Random.Range(0,hardSpotCount)].position; }
			safe--;
		} while (ContainsSpot(pos) && safe > 0);
		
		if(GameManager.i.HotspotsGame)
		{
			if     (safe == 0)     { Debug.Log("Hit safety in Hotspots!"); }
			else
			{
				spotsUsed.Add(pos);
			}
		}
		
		return pos;
	}
	
	public Vector3[] SpawnSpotChainPos(bool hard)
	{
		int safe = 500;
		int spotCount = spots.Count;
		Vector3 pos;
		Vector3 pos2;
		
		do
		{
			// The integer Range excludes spotCount-1, so index+1 stays in range. For example, 6 spots
			// gives index 0..4, pairing neighbouring children. Pairs always come from the normal
			// list, whatever "hard" is.
			int index = Random.Range(0,spotCount-1);
			pos  = spots[index].position;
			pos2 = spots[index+1].position;
			safe--;
			
		} while ((ContainsSpot(pos) || ContainsSpot(pos2)) && safe > 0);
		
		// Both spots are recorded in every game mode, unlike SpawnSpotPos.
		if(safe == 0) { Debug.Log("Hit safety in Hotspots!"); }
		else
		{
			spotsUsed.Add(pos);
			spotsUsed.Add(pos2);
		}
		
		return new Vector3[2] {pos, pos2};
	}
	
	/// <summary>
	/// Two positions count as the same when the sum of their absolute x, y and z differences is
	/// under 0.01.
	/// </summary>
	public bool ContainsSpot(Vector3 pos)
	{
		foreach(Vector3 usedPos in this.spotsUsed)
		{
			if ( Mathf.Abs(usedPos.x-pos.x) + 
				 Mathf.Abs(usedPos.y-pos.y) + 
				 Mathf.Abs(usedPos.z-pos.z) < 0.01f) { return true; }
		}
		
		return false;
	}
	
	public void ClearSpotsUsed()
	{
		spotsUsed.Clear();
	}
	
	public void ResetShotClock()
	{
		shotClock = shotClockLength;
	}
	
	/// <summary>
	/// Each mode adds .99 seconds to its length, so 60 becomes 60.99 and the clock takes almost a
	/// second to fall below 60. Game types not listed here keep the current value.
	/// </summary>
	public void ResetGameClock()
	{
		if(GameManager.i.GameType == GameType.Hotspots)
		{
			gameClock = SingletonScript<HotspotsGameManager>.i.hotspotsGameTime + .99f;
		}
		else if(GameManager.i.GameType == GameType.HotspotsMP)
		{
			gameClock = SingletonScript<HotspotsGameManager>.i.hotspotsMPGameTime + .99f;
		}
		else if(GameManager.i.GameType == GameType.AroundTheWorldMP)
		{
			gameClock = aroundTheWorldGameTime + .99f;
		}
		else if(GameManager.i.GameType == GameType.ShootoutMP)
		{
			gameClock = 60+.99f;
		}
	}
	

	/***********************/
	/*********Multiplayer****/
	/***********************/
	
	public void EndGame()
	{
		gameOn = false;
		StopAllCoroutines();
		
		foreach (Player player in SingletonScript<PlayerManager>.i.Players)
		{
			Bot bot = player.GetComponent<Bot>();
			if(bot) { bot.StopThinking(); }
		}
	}
	
	/*SCORE MANAGMENT*/
	
	public int OurScore()
	{
		if(!GameManager.i.MultiplayerGame)
		{
			return SingletonScript<CourtManager>.i.LeftScore;
		}
		
		if(SingletonScript<MultiplayerManager>.i.isServer)
		{
			return SingletonScript<CourtManager>.i.LeftScore;
		}

		return SingletonScript<CourtManager>.i.RightScore;
	}
	
	public int OpponentScore()
	{
		if(!GameManager.i.MultiplayerGame)
		{
			return SingletonScript<CourtManager>.i.RightScore;
		}
		
		if(SingletonScript<MultiplayerManager>.i.isServer)
		{
			return SingletonScript<CourtManager>.i.RightScore;
		}
		
		return SingletonScript<CourtManager>.i.LeftScore;
	}
}
