/*
 * Runs the Hotspots mode as a series of rounds. Each round places obstacles and hotspots at court
 * spawn spots and fills the ball rack, and it ends when every hotspot is gone or the balls run
 * out. StartRound writes positions into obstaclesList and hotspotsList, and staggered coroutines
 * instantiate them. RoundHelper then polls the hotspots list until RemoveHotspot empties it.
 * Score, miss and stun events spend balls through ballsLeft, and a full dunk meter swaps in a
 * one-ball dunk round. In multiplayer, rounds alternate by the parity of roundNumber, and
 * EndRoundHelper swaps the players before the next round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class HotspotsGameManager : SingletonScript<HotspotsGameManager> {
	/// <summary>
	/// Only the first entry is ever instantiated, by SpawnHotspotsHelper.
	/// </summary>
	public Hotspot[] hotspotPrefabs;
	public Hotspot powerupHotspot;
	public Coin coinPrefab;
	/// <summary>
	/// Entry 0 is used through round 10; from round 11 any entry is picked at random.
	/// </summary>
	public GameObject[] obstaclePrefabs;
	public AudioCrumb newRoundCrumb;
	
	public float hotspotsMPGameTime = 30;
	public float hotspotsGameTime = 30;

	/// <summary>
	/// Makes StartRound refuse a second round; EndRoundHelper and dunkPowerFullEvent clear it
	/// before the next StartRound.
	/// </summary>
	bool roundActive;
	/// <summary>
	/// Hotspots still to be scored this round; RoundHelper ends the round once RemoveHotspot has
	/// emptied it.
	/// </summary>
	List<Hotspot> hotspots = new List<Hotspot>();
	/// <summary>
	/// Obstacles and any powerup hotspot, kept apart from hotspots so they never count toward
	/// finishing the round.
	/// </summary>
	List<GameObject> hotspotObstacles = new List<GameObject>();
	/// <summary>
	/// Each score, miss or stun takes one; RoundHelper ends the game when this reaches zero or
	/// below while hotspots remain.
	/// </summary>
	int ballsLeft;
	int roundNumber = 1;
	public int RoundNumber { get { return roundNumber; } }
	
	/// <summary>
	/// Positions for the current round, rebuilt by GenerateObstacles and GenerateHotspots and read
	/// by the spawn coroutines.
	/// </summary>
	public List<Vector3> obstaclesList = new List<Vector3>();
	public List<Vector3> hotspotsList = new List<Vector3>();

	bool dunkRound;
	/// <summary>
	/// Saved to PlayerPrefs as 1 only after the whole tutorial has run; read back in Awake.
	/// </summary>
	bool finishedHotspotsTutorial;
	public bool FinishedHotspotsTutorial { get { return finishedHotspotsTutorial; } }
	
	/// <summary>
	/// Handlers are attached while enabled and detached in OnDisable, so a disabled manager gets no
	/// court events.
	/// </summary>
	void OnEnable() {
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		CourtManager.stunEvent += stunEvent;
		Player.dunkPowerFullEvent += dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
	}
	
	void OnDisable() {
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		CourtManager.stunEvent -= stunEvent;
		Player.dunkPowerFullEvent -= dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
	}

	void Awake() {
		finishedHotspotsTutorial = PlayerPrefs.GetInt("FinishedHotspotsTutorial", 0) == 1;
	}
	
	public Coroutine RunTutorial() {
		return StartCoroutine(TutorialHelper());
	}
	
	/// <summary>
	/// Shows four tips in turn, waiting for the player to act on each of the first three. The last
	/// tip auto-hides, and the flag is saved only half a second after it is gone, so a tutorial
	/// stopped by Reset shows again.
	/// </summary>
	IEnumerator TutorialHelper() {
		if (finishedHotspotsTutorial) {
			yield break;
		}

		Tutorial.i.SetText("In Hotspots, score by shooting ON or OVER a hotspot.");
		Tutorial.i.ShowWithAutoHide(false);

		while (Tutorial.i.WaitingOnAction) { yield return null; }
		Tutorial.i.SetText("Score each before time or balls run out!");
		Tutorial.i.ShowWithAutoHide(false);

		while (Tutorial.i.WaitingOnAction) { yield return null; }
		Tutorial.i.SetText("Avoid cones, they will make you lose a ball!");
		Tutorial.i.ShowWithAutoHide(false);

		while (Tutorial.i.WaitingOnAction) { yield return null; }
		Tutorial.i.SetText("Dunks are worth a lot, just don't miss them!");
		Tutorial.i.ShowWithAutoHide(true);

		while (Tutorial.i.Visible) { yield return null; }
		yield return new WaitForSeconds(0.5f);

		PlayerPrefs.SetInt("FinishedHotspotsTutorial", 1);
		finishedHotspotsTutorial = true;
	}
	
	
	public void NewGame(GameType gameType) {
		// A retry comes without EndGame, so the last game's round is stopped here.
		Reset();
		SingletonScript<CourtManager>.i.ResetGameClock();
		
		if (SingletonScript<GameManager>.i.HotspotsGame) {
			StartCoroutine(NewGameHelper());
		}
	}
	
	/// <summary>
	/// Waits until the court reports the game is on. It then sets roundNumber to 0, so StartRound's
	/// increment makes the first round 1.
	/// </summary>
	IEnumerator NewGameHelper() {
		while (!SingletonScript<CourtManager>.i.GameOn) {
			yield return null;
		}

		roundNumber = 0;
		roundActive = false;
		
		// Single player, or the server in multiplayer, starts the first round; a client starts
		// none here.
		if (!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer) {
			StartRound(false);
		}
	}
	
	
	/// <summary>
	/// dunking selects a one-ball dunk round that places no hotspots or obstacles. roundNumber is
	/// incremented before any count is read, so BallsPerRound and the others see the new round.
	/// </summary>
	public void StartRound(bool dunking) {
		if (roundActive) {
			Debug.Log("Got a new round event while round is active");
			return;
		}
		
		dunkRound = dunking;
		roundActive = true;
		roundNumber++;
		
		if (!dunkRound) {
			GenerateObstacles();
			GenerateHotspots();
		}
		
		SingletonScript<CourtManager>.i.ResetGameClock();

		if (!dunkRound) {
			// A ball taken from the last round's rack is one of this round's balls; a dunk round's
			// ball is still held while its dunk scores.
			SingletonScript<BallRacks>.i.hotspotRack.Fill(BallsPerRound() - (CurrentActivePlayer().HoldingBall != null && !CurrentActivePlayer().IsDunking() ? 1 : 0));
			// ballsLeft includes the held ball: in single-player round 5, a player holding a ball
			// gets 4 rack balls and ballsLeft is 5.
			ballsLeft = BallsPerRound();
		}
		else {
			SingletonScript<BallRacks>.i.hotspotRack.Fill(1);
			ballsLeft = 1;
		}
		
		SingletonScript<GameCamera>.i.FollowingPlayer = CurrentActivePlayer();
		// Round 1 starts silently; every later round plays the new-round sound.
		if (roundNumber != 1) {
			newRoundCrumb.Play();
		}

		if (!dunkRound) {
			StartCoroutine(SpawnObjectsHelper());
			// Started by name so that StopCoroutine("RoundHelper") in EndRoundHelper and
			// dunkPowerFullEvent can stop it.
			StartCoroutine("RoundHelper");
		}
		else {
			StartCoroutine("DunkRoundHelper");
		}
	}
	
	
	/// <summary>
	/// The flag passed to SpawnSpotPos is never true through round 5 and is true 1 time in 5 in
	/// rounds 6 to 10. After round 10 it is 1 in 4, or else 1 in 5, which is 0.4 overall. Hotspot
	/// and powerup spawns use the same expression.
	/// </summary>
	void GenerateObstacles() {
		int obstacleCount = ObstaclesPerRound();
		obstaclesList.Clear();
		
		for (int i = 0; i < obstacleCount; i++) {
			obstaclesList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber > 10 && UnityEngine.Random.Range(0, 4) == 0) || (roundNumber > 5 && UnityEngine.Random.Range(0, 5) == 0)));
		}
	}
	
	/// <summary>
	/// With exactly three hotspots, one round in three (Range(0, 3) gives 0, 1 or 2) takes two
	/// positions from a spawn chain and the third from a single spot.
	/// </summary>
	void GenerateHotspots() {
		int hotspotCount = HotspotsPerRound();
		hotspotsList.Clear();
		
		// Spawn a 3 chained hotspot game possibly
		if (hotspotCount == 3 && UnityEngine.Random.Range(0, 3) == 0) {
			var chainPositions = SingletonScript<CourtManager>.i.SpawnSpotChainPos((roundNumber > 10 && UnityEngine.Random.Range(0, 4) == 0) || (roundNumber > 5 && UnityEngine.Random.Range(0, 5) == 0));
			hotspotsList.Add(chainPositions[0]);
			hotspotsList.Add(chainPositions[1]);
			hotspotsList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber > 10 && UnityEngine.Random.Range(0, 4) == 0) || (roundNumber > 5 && UnityEngine.Random.Range(0, 5) == 0)));
		}
		else {
			for (int i = 0; i < hotspotCount; i++) {
				hotspotsList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber > 10 && UnityEngine.Random.Range(0, 4) == 0) || (roundNumber > 5 && UnityEngine.Random.Range(0, 5) == 0)));
			}
		}
	}
	
	/// <summary>
	/// Obstacles, a powerup hotspot when one comes up, and the hotspots spawn at the same time. Only the hotspot sequence is awaited.
	/// </summary>
	IEnumerator SpawnObjectsHelper() {
		// First spawn in all the obstacles
		StartCoroutine(SpawnObstaclesHelper());
		StartCoroutine(SpawnPowerupHelper());
		
		// The spawn in the hotspots
		yield return StartCoroutine(SpawnHotspotsHelper());
	}
	
	/// <summary>
	/// Each hotspot's hotspotNum is its list index, which HotspotForID matches on. Only x and z
	/// come from the position; the height comes from the prefab. Spawns are 0.3 s apart.
	/// </summary>
	IEnumerator SpawnHotspotsHelper() {
		List<Vector3> positions = hotspotsList;
		for (int i = 0; i < positions.Count; i++) {
			Hotspot hotspotPrefab = hotspotPrefabs[0];
			Vector3 newSpotPos = positions[i];
			
			Hotspot hotspot = Instantiate(hotspotPrefab, new Vector3(newSpotPos.x, hotspotPrefab.transform.position.y, newSpotPos.z), Quaternion.identity);
			hotspot.hotspotNum = i;
			hotspot.Show(false);
			hotspots.Add(hotspot);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// Obstacles start at height 15 with a random yaw between 0 and 180 degrees, one every 0.3 s.
	/// </summary>
	IEnumerator SpawnObstaclesHelper() {
		List<Vector3> positions = obstaclesList;
		for(int i = 0; i < positions.Count; i++) {
			GameObject prefab = obstaclePrefabs[0];
			if (roundNumber > 10) {
				prefab = obstaclePrefabs[UnityEngine.Random.Range(0, obstaclePrefabs.Length)];
			}

			Vector3 newSpotPos = positions[i];
			
			GameObject obstacle = Instantiate(prefab, new Vector3(newSpotPos.x, 15.0f, newSpotPos.z), Quaternion.Euler(0.0f, UnityEngine.Random.Range(0.0f, 180.0f), 0.0f));
			hotspotObstacles.Add(obstacle);
			yield return new WaitForSeconds(0.3f);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Range(0, 100) &lt; 25 gives a 25 percent chance of one powerup hotspot per normal round.
	/// </summary>
	IEnumerator SpawnPowerupHelper() {
		int spawnCount = UnityEngine.Random.Range(0, 100) < 25 ? 1 : 0;
		for (int i = 0; i < spawnCount; i++) {
			var newSpotPos = SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber > 10 && UnityEngine.Random.Range(0, 4) == 0) || (roundNumber > 5 && UnityEngine.Random.Range(0, 5) == 0));
			GameObject powerup = Instantiate(powerupHotspot.gameObject, new Vector3(newSpotPos.x, powerupHotspot.transform.position.y, newSpotPos.z), Quaternion.identity);
			powerup.GetComponent<Hotspot>().Show(true);
			// Listed with the obstacles, not in hotspots, so the round can end without it being
			// scored.
			hotspotObstacles.Add(powerup);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// The 2 s delay outlasts the hotspot spawn, since three hotspots are all placed by 0.6 s, so
	/// the count is not read early. It then checks every 0.1 s: spent balls with hotspots left ends
	/// the game, and an empty list ends the round.
	/// </summary>
	IEnumerator RoundHelper() {
		yield return new WaitForSeconds(2.0f);
		
		while (hotspots.Count > 0) {
			if (ballsLeft <= 0) {
				SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls, CurrentActivePlayer());
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		EndRound();
	}
	
	/// <summary>
	/// Runs until a later StartRound(false) clears dunkRound. An empty rack with no ball in hand
	/// must still hold a second later before the game ends, so a brief gap does not end it.
	/// </summary>
	IEnumerator DunkRoundHelper() {
		yield return new WaitForSeconds(1.0f);
		
		while(dunkRound) {
			if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls == 0 && CurrentActivePlayer().HoldingBall == null) {
				yield return new WaitForSeconds(1.0f);
				if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls == 0 && CurrentActivePlayer().HoldingBall == null) {
					SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls, CurrentActivePlayer());
				}
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Ignored when no round is active, so a second call in the same round, from the clock, a dunk
	/// score or RoundHelper, does nothing.
	/// </summary>
	public void EndRound() {
		if (!roundActive) {
			return;
		}
		
		StartCoroutine(EndRoundHelper());
	}
	IEnumerator EndRoundHelper() {
		// Cleared first so the StartRound at the end passes its guard.
		roundActive = false;
		StopCoroutine("RoundHelper");

		ClearCourt();
		
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP) {
			if (SingletonScript<Controller>.i.Visible) {
				SingletonScript<Controller>.i.Hide(false);
			}
			
			// Only the peer whose own player just played tells the other that the round ended.
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame && CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer) {
				ByteStream packet = new ByteStream();
				packet.Serialize((int)PacketType.END_ROUND);
				MultiplayerManager.SendPacket(packet.Bytes, true);
			}
			SwapPlayers();
			
			// roundNumber still holds the finished round, so OtherPlayer is the player of the
			// round about to start.
			SingletonScript<GameCamera>.i.FollowingPlayer = OtherPlayer();
			
			// Waits while either agent still reports Locked, which SwapPlayers set for the walk.
			while (SingletonScript<PlayerManager>.i.Players[0].PlayerAgent.Locked || SingletonScript<PlayerManager>.i.Players[1].PlayerAgent.Locked) {
				yield return null;
			}
		}
		
		// In multiplayer, only the peer whose MainPlayer did not play the finished round moves on.
		// After round 6 it starts round 7, and after round 7 it ends the game and sends GAME_END.
		// Single player always starts the next round.
		if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame) {
			if (CurrentActivePlayer() != SingletonScript<PlayerManager>.i.MainPlayer) {
				Debug.Log("auto starting round");
				if (roundNumber >= 7) {
					SingletonScript<GameManager>.i.EndGame(EndGameType.FinishedHotspots, SingletonScript<PlayerManager>.i.MainPlayer);
					ByteStream packet = new ByteStream();
					packet.Serialize((int)PacketType.GAME_END);
					packet.Serialize((int)EndGameType.FinishedHotspots);
					MultiplayerManager.SendPacket(packet.Bytes, true);
				}
				else {
					StartRound(false);
				}
			}
		}
		else {
			StartRound(false);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Walks both players, control locked, at 1.2 times base speed. On the main player's turn,
	/// player 0 goes to the free-throw spot shifted 13 right and 33 forward and player 1 to the
	/// title spot; otherwise the reverse. playerAtPointCallback2 restores control on arrival.
	/// </summary>
	void SwapPlayers() {
		bool isPlayerTurn = CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer;
		
		Vector3 titleSpot = Court.current.Location("Title Character Transform").position;
		Vector3 freeThrowSpot = Court.current.Location("Free Throw Transform").position + (Vector3.right * 13.0f) + (Vector3.forward * 33.0f);
		
		Vector3 player0Pos = isPlayerTurn ? freeThrowSpot : titleSpot;
		SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[0].SetTarget(null, player0Pos, playerAtPointCallback2);
		SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[0].BaseSpeed * 1.2f);
		
		Vector3 player1Pos = isPlayerTurn ? titleSpot : freeThrowSpot;
		SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[1].SetTarget(null, player1Pos, playerAtPointCallback2);
		SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[1].BaseSpeed * 1.2f);
	}

	/// <summary>
	/// Single player always gets MainPlayer. In multiplayer, odd rounds and -1 give the server
	/// player, and even rounds, including the 0 set by NewGameHelper, give the client player. -1 is
	/// tested on its own because -1 % 2 is -1 in C#.
	/// </summary>
	public Player CurrentActivePlayer() {
		if (SingletonScript<GameManager>.i.SingleplayerGame) {
			return SingletonScript<PlayerManager>.i.MainPlayer;
		}
		
		// server on 1, 3, 5; client on 2, 4, 6
		if (roundNumber == -1 || roundNumber % 2 == 1) {
			return SingletonScript<MultiplayerManager>.i.serverPlayer;
		}
		
		return SingletonScript<MultiplayerManager>.i.clientPlayer;
	}
	
	/// <summary>
	/// Mirror of CurrentActivePlayer for multiplayer; single player returns MainPlayer here too.
	/// </summary>
	public Player OtherPlayer() {
		if (SingletonScript<GameManager>.i.SingleplayerGame) {
			return SingletonScript<PlayerManager>.i.MainPlayer;
		}
		
		// server on 1, 3, 5; client on 2, 4, 6
		if (roundNumber == -1 || roundNumber % 2 == 1) {
			return SingletonScript<MultiplayerManager>.i.clientPlayer;
		}
		
		return SingletonScript<MultiplayerManager>.i.serverPlayer;
	}
	
	/// <summary>
	/// Shows the on-screen controller only on the local player's turn.
	/// </summary>
	void UpdateControls() {
		bool isPlayerTurn = CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer;
		
		if (isPlayerTurn) {
			SingletonScript<Controller>.i.Show(false);
		}
		else {
			SingletonScript<Controller>.i.Hide(false);
		}
	}
	
	/// <summary>
	/// Called when a player reaches the spot from SwapPlayers: it picks the idle pose by player
	/// number, sets speed back to 1 and returns free control.
	/// </summary>
	void playerAtPointCallback2(Player player) {
		if (player.PlayerNum == 1 || player.PlayerNum == 3) {
			player.playerAnimator.SetIdle(2);
		}
		else {
			player.playerAnimator.SetIdle(0);
		}
		player.SetMovementSpeed(1);
		player.SetControlState(PlayerAgent.MovementType.Free);
	}
	
	
	/// <summary>
	/// Destroys every hotspot and lets each obstacle with a Cone component die. Both lists and the
	/// court's record of used spots are emptied whatever their contents.
	/// </summary>
	void ClearCourt() {
		foreach (Hotspot hotspot in hotspots) {
			Destroy(hotspot.gameObject);
		}
		hotspots.Clear();
		
		foreach (GameObject obstacle in hotspotObstacles) {
			Cone cone = obstacle.GetComponent<Cone>();
			if (cone) {
				cone.Die();
			}
		}
		hotspotObstacles.Clear();

		SingletonScript<CourtManager>.i.ClearSpotsUsed();
	}
	
	/// <summary>
	/// Stops every coroutine of this manager, the round helpers and the tutorial included, before
	/// clearing the court.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		ClearCourt();
	}
	
	/// <summary>
	/// Removing a hotspot from the list is what RoundHelper counts as scoring it; outside a
	/// Hotspots game the call is ignored.
	/// </summary>
	public void RemoveHotspot(Hotspot spot) {
		if (!SingletonScript<GameManager>.i.HotspotsGame) {
			return;
		}
		hotspots.Remove(spot);
	}
	
	/// <summary>
	/// For any end but Quit in a Hotspots game, the left score goes to local high scores; only the
	/// single-player Hotspots type reports to the leaderboard. The court is reset in every case.
	/// </summary>
	public void EndGame(EndGameType endType) {
		if (endType != EndGameType.Quit && SingletonScript<GameManager>.i.HotspotsGame) {
			SingletonScript<LocalHighScoreManager>.i.ReportScore(SingletonScript<LocalHighScoreManager>.i.defaultName, SingletonScript<CourtManager>.i.LeftScore, string.Empty, "HOTSPOTS_SCORE");
			if (SingletonScript<GameManager>.i.GameType == GameType.Hotspots) {
				SingletonScript<LeaderboardManager>.i.ReportScore(SingletonScript<CourtManager>.i.OurScore(), 0, "HOTSPOTS_SCORE");
			}
			SingletonScript<MissionManager>.i.Save();

			SingletonScript<DunkRunway>.i.Hide();
		}
		
		Reset();
	}
	
	/// <summary>
	/// Only the main player's shots in a Hotspots game count. A dunk scored in a dunk round ends
	/// it, and EndRoundHelper then starts a normal round.
	/// </summary>
	void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
		if (player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		
		if (!SingletonScript<GameManager>.i.HotspotsGame) {
			return;
		}
		
		BallUsed();

		if (dunkRound && shotType == ShotType.Dunk) {
			EndRound();
		}
	}
	void BallUsed() {
		ballsLeft--;
	}
	
	/// <summary>
	/// A missed dunk in a dunk round ends the game at once, whatever balls remain.
	/// </summary>
	void missEvent(Player player, Ball ball, int points, ShotType shotType) {
		if (player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		
		if (!SingletonScript<GameManager>.i.HotspotsGame) {
			return;
		}

		BallUsed();
		
		if (dunkRound && shotType == ShotType.Dunk) {
			SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls, CurrentActivePlayer());
		}
	}
	/// <summary>
	/// The ball counts as spent even outside a Hotspots game, but Die(0.8f) is called only inside
	/// one.
	/// </summary>
	void stunEvent(Player player, Ball ball) {
		if (player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		
		if (ball == null) {
			return;
		}
		
		BallUsed();

		if (SingletonScript<GameManager>.i.HotspotsGame) {
			ball.Die(0.8f);
		}
	}
	
	/// <summary>
	/// Drops the current round and its court objects, then starts a dunk round, which also advances
	/// roundNumber. roundActive is cleared first so StartRound accepts it. The rack is topped up to
	/// one ball if it shows none.
	/// </summary>
	void dunkPowerFullEvent(Player player) {
		if (!SingletonScript<GameManager>.i.HotspotsGame) {
			return;
		}
		roundActive = false;
		StopCoroutine("RoundHelper");
		ClearCourt();
		StartRound(true);
		
		SingletonScript<DunkRunway>.i.Show();
		
		if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls == 0) {
			SingletonScript<BallRacks>.i.hotspotRack.Fill(1);
		}
	}

	// Per-round counts
	int BallsPerRound() {
		// Multiplayer always uses 4. Single player uses 6 through round 4, 5 for rounds 5 to 9, 4
		// for rounds 10 to 14 and 3 from round 15.
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP) {
			return 4;
		}
		
		int balls = 6;
		if (roundNumber >= 15) {
			balls = 3;
		}
		else if (roundNumber >= 10) {
			balls = 4;
		}
		else if (roundNumber >= 5) {
			balls = 5;
		}
		return balls;
	}
	
	/// <summary>
	/// Multiplayer uses 3. Single player uses 1 through round 3, 2 in rounds 4 and 5, and 3 from
	/// round 6, the point where GenerateHotspots may chain them.
	/// </summary>
	int HotspotsPerRound() {
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP) {
			return 3;
		}
		
		int hotspotCount = 1;
		if (roundNumber > 5) {
			hotspotCount = 3;
		}
		else if (roundNumber > 3) {
			hotspotCount = 2;
		}
		return hotspotCount;
	}
	
	/// <summary>
	/// Multiplayer uses 3. Single player uses 2 through round 5, 3 for rounds 6 to 10 and 4 from
	/// round 11.
	/// </summary>
	int ObstaclesPerRound() {
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP) {
			return 3;
		}
		
		int obstacles = 2;
		if (roundNumber > 10) {
			obstacles = 4;
		}
		else if (roundNumber > 5) {
			obstacles = 3;
		}
		return obstacles;
	}
	
	
	/// <summary>
	/// Linear search by the index set in SpawnHotspotsHelper; returns null once that hotspot has
	/// been removed or cleared.
	/// </summary>
	public Hotspot HotspotForID(int id) {
		foreach (Hotspot hotspot in hotspots) {
			if (hotspot.hotspotNum == id) {
				return hotspot;
			}
		}
		Debug.Log("Didn't find hotspot with id: " + id);
		return null;
	}
	
	/// <summary>
	/// Acts only on the local player's turn: in multiplayer expiry ends the round and passes the
	/// turn, and in single player it ends the game.
	/// </summary>
	void gameClockExpiredEvent() {
		if (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer) {
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame) {
				EndRound();
			}
			else {
				SingletonScript<GameManager>.i.EndGame(EndGameType.GameClockExpired, SingletonScript<PlayerManager>.i.MainPlayer);
			}
		}
	}
}
