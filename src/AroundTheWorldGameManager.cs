/*
 * Runs the Around The World mode. Once the court starts, each turn shows three randomly chosen
 * ball racks one after another and keeps a hotspot beside the current rack until its balls are
 * gone. StartTurnHelper and TurnHelper share spotNum, randomSpots and the hotspots list, and
 * roundNumber decides through CurrentActivePlayer whose turn it is. EndTurnHelper stops the turn
 * loop, swaps the two players' positions, then starts the next turn or, in a networked game after
 * round four, ends the game. In networked play the active main player sends START_TURN and
 * END_TURN packets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AroundTheWorldGameManager : SingletonScript<AroundTheWorldGameManager>
{
	public AudioCrumb newRoundCrumb;
	public Hotspot[] hotspotPrefabs;
	/// <summary>
	/// Number of balls put into each of the three racks in a turn.
	/// </summary>
	public int ballsPerRack = 6;
	
	/// <summary>
	/// Hotspot positions sorted by child name, so index n is the n-th child of the court's hotspot
	/// location and matches rack index n.
	/// </summary>
	private List<Vector3> hotspotsList = new List<Vector3>();
	/// <summary>
	/// Live hotspot instances. TurnHelper spawns a new one whenever this is empty, so taking an
	/// entry out through RemoveHotspot makes the next one appear.
	/// </summary>
	private List<Hotspot> hotspots = new List<Hotspot>();
	
	//List of random spots that the 3 racks will be spawned around the key
	public List<int> randomSpots = new List<int>();
	
	
	/// <summary>
	/// Keeps a turn from being started twice or ended when it is not running.
	/// </summary>
	private bool roundActive = false;
	private int spotNum = 0;
	/// <summary>
	/// Set to -1 before any game and to 0 by NewGameHelper, then raised by each StartTurnHelper, so
	/// the first turn is round 1; CurrentActivePlayer and EndTurnHelper read it.
	/// </summary>
	private int roundNumber = -1;
	
	/// <summary>
	/// The events are static, so each handler added here must be removed in OnDisable or a disabled
	/// object would keep receiving calls.
	/// </summary>
	void OnEnable()
	{
		CourtManager.stunEvent += stunEvent;
		Player.dunkPowerFullEvent += dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
	}
	
	void OnDisable()
	{
		CourtManager.stunEvent -= stunEvent;
		Player.dunkPowerFullEvent -= dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
	}

	void Start ()
	{
		//Load the hotspot locations from the court location
        Transform hotspotsTransform = Court.current == null ? null : Court.current.Location("Around The World Hotspots");
        List<Transform> allHotspotsList = new List<Transform>();
		if(hotspotsTransform)
		{
            foreach (Transform child in hotspotsTransform)
            {
                allHotspotsList.Add(child);
            }

            // Sorting by name fixes the index order whatever the hierarchy order is; string
            // comparison puts "10" before "2".
            allHotspotsList.Sort(delegate (Transform a, Transform b)
            {
                return a.gameObject.name.CompareTo(b.gameObject.name);
            });
			
			foreach(Transform h in allHotspotsList)
			{
				hotspotsList.Add(h.position);	
			}
		}
	}
	
	public void NewGame(GameType gameType)
	{
		SingletonScript<CourtManager>.i.ResetGameClock();
		// Turns only start after NewGameHelper has seen the court's GameOn flag.
		if(SingletonScript<GameManager>.i.AroundTheWorldGame)
		{
			StartCoroutine(NewGameHelper());
		}
		
		foreach(Player p in SingletonScript<PlayerManager>.i.Players)
		{
			p.DunkPower = 0;
		}
		
		//Players can't collide
		if(SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP)
		{
			// Lets the two character controllers pass through each other in the two-player mode.
			Physics.IgnoreCollision(SingletonScript<PlayerManager>.i.Players[0].characterController, SingletonScript<PlayerManager>.i.Players[1].characterController);
		}
	}
	
	IEnumerator NewGameHelper()
	{
		while (!SingletonScript<CourtManager>.i.GameOn)
		{
			yield return null;
		}

		roundNumber = 0;
		roundActive = false;
		
		// In a networked game only the server picks rack spots and starts the first turn here.
		if(!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer)
		{
			StartTurn(RandomRackSpots());
		}
	}

	/// <summary>
	/// Draws values from 0-4 and keeps only unseen ones until three are held, e.g. draws 2, 2, 4, 0
	/// give [2, 4, 0]. The 1000-try cap bounds the loop, so fewer than three come back only if
	/// nearly every try repeats.
	/// </summary>
	List<int> RandomRackSpots()
	{
		
		List<int> ret = new List<int>();
		
		//Load a random spot from 0 - 4
		int rand = UnityEngine.Random.Range(0, 5);
		for (int i = 0; ret.Count < 3 && i < 1000; i++) {
			if (!ret.Contains(rand)) {
				ret.Add(rand);
			}
			rand = UnityEngine.Random.Range(0, 5);
		}
		
		return ret;
	}
	
	//Called by the server, or the game itself
	public void StartTurn(List<int> rackSpots)
	{
		StartCoroutine(StartTurnHelper( rackSpots));
	}
	
	IEnumerator StartTurnHelper(List<int> rackSpots)
	{
		// A second start while a turn runs is dropped, so roundNumber cannot advance twice for one
		// turn.
		if(roundActive)
		{
			Debug.Log ("Round is already active");
			yield break;
		}
		
		roundNumber++;
		roundActive = true;
		
		//Make sure it's the first spot
		spotNum = 0;
		
		randomSpots.Clear();
		// From here on the turn reads the caller's list object.
		randomSpots = rackSpots;
		
		Debug.Log ("starting turn: " + roundNumber);
		
		//Make sure this is the main player
		if(SingletonScript<MultiplayerGameManager>.i.multiplayerGame && CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
		{
			// Packet layout: START_TURN, spot count, then each rack index in order.
			ByteStream bs = new ByteStream();
			bs.Serialize((int)PacketType.START_TURN);
			bs.Serialize(randomSpots.Count);
			for(int i = 0; i < randomSpots.Count; i ++)
			{
				bs.Serialize(randomSpots[i]);
			}
			
			MultiplayerManager.SendPacket(bs.Bytes, true);
		}
		
		SingletonScript<GameCamera>.i.FollowingPlayer = CurrentActivePlayer();
		
		//Make sure the players are locked while the game is starting to make sure they can't move far away
		while(SingletonScript<PlayerManager>.i.Players[0].PlayerAgent.Locked || SingletonScript<PlayerManager>.i.Players[1].PlayerAgent.Locked)
		{
			yield return null;
		}
		
		//Reset the court
		ClearCourt();
		SingletonScript<CourtManager>.i.ResetGameClock();
		
		//Enable the racks
		SingletonScript<BallRacks>.i.aroundTheWorldRacks[randomSpots[spotNum]].gameObject.SetActive(true);
		//Fill the rack with balls
		SingletonScript<BallRacks>.i.aroundTheWorldRacks[randomSpots[spotNum]].Fill(ballsPerRack);

		UpdateControls();
		
		//Play the "new round transition sound"
		if(roundNumber != 1)
		{
			newRoundCrumb.Play();
		}
		
		yield return new WaitForSeconds(1f);
		
		// The loop is started by name so the StopCoroutine("TurnHelper") calls here, in
		// EndTurnHelper and in titleLaunchedEvent can stop it. Stopping first keeps only one turn
		// loop running.
		StopCoroutine("TurnHelper");
		
		StartCoroutine("TurnHelper");
	}
	
	IEnumerator TurnHelper()
	{
		// The player is captured once, so every stage waits on the player who began the turn. Each
		// of the three stages lasts while its rack shows balls or that player still holds one,
		// polling every 0.2 seconds.
		Player activePlayer = CurrentActivePlayer();
		
		BallRack currentRack = SingletonScript<BallRacks>.i.aroundTheWorldRacks[randomSpots[spotNum]];
		
		while(currentRack.VisibleBalls > 0 || activePlayer.HoldingBall)
		{
			//Spawn the hotspots if they need to be
			if(hotspots.Count == 0)
			{
				//Spawn a hotspot at the current rack location
				SpawnHotspot(randomSpots[spotNum]);
			}
			yield return new WaitForSeconds(.2f);
		}
		
		yield return new WaitForSeconds(.5f);
		
		//Clear the hotspots...
		ClearHotspots();
		
		//Spot 2
		
		spotNum = 1;
		currentRack = SingletonScript<BallRacks>.i.aroundTheWorldRacks[randomSpots[spotNum]];

		// Only the current rack stays visible: all are hidden first, then this one is shown and
		// refilled.
		SingletonScript<BallRacks>.i.HideAll();
		currentRack.gameObject.SetActive(true);
		currentRack.Fill(ballsPerRack);
		
		while(currentRack.VisibleBalls > 0 || activePlayer.HoldingBall)
		{
			//Spawn the hotspots if they need to be
			if(hotspots.Count == 0)
			{
				SpawnHotspot(randomSpots[spotNum]);
			}
			yield return new WaitForSeconds(.2f);
		}
		
		yield return new WaitForSeconds(.5f);
		
		ClearHotspots();
		
		spotNum = 2;
		currentRack = SingletonScript<BallRacks>.i.aroundTheWorldRacks[randomSpots[spotNum]];

		SingletonScript<BallRacks>.i.HideAll();
		currentRack.gameObject.SetActive(true);
		currentRack.Fill(ballsPerRack);
		
		while(currentRack.VisibleBalls > 0 || activePlayer.HoldingBall)
		{
			//Spawn the hotspots if they need to be
			if(hotspots.Count == 0)
			{
				SpawnHotspot(randomSpots[spotNum]);
			}
			yield return new WaitForSeconds(.2f);
		}
		
		//Otherwise the end turn was being the screen to yellow
		ClearHotspots();

		yield return new WaitForSeconds(.4f);
		
		//End the turn only if you're the main player
		if(CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
		{
			EndTurn();
		}
	}
	
	void FillRack(int rackNum)
	{
		// Destroys the spawned hotspot objects, then refills rack rackNum with ballsPerRack balls.
		foreach(Hotspot hs in hotspots)
		{
			if(hs)
				Destroy(hs.gameObject);
		}
		
		SingletonScript<BallRacks>.i.aroundTheWorldRacks[rackNum].Fill(ballsPerRack);
	}
	
	void ClearHotspots()
	{
		foreach(Hotspot hs in hotspots)
		{
			Destroy (hs.gameObject);
		}
		// Emptying the list lets TurnHelper spawn the next stage's hotspot.
		hotspots.Clear();
	}

	void SpawnHotspot(int spotIndex)
	{
		// spotIndex is a rack index from 0-4, so hotspotsList needs at least five entries.
		Vector3 loc = hotspotsList[spotIndex];
		// Takes x and z from the hotspot location but the height from the prefab. For example, a
		// location at (3, 0, 7) and a prefab y of 0.1 give (3, 0.1, 7).
		Hotspot hs  = Instantiate<Hotspot>(hotspotPrefabs[0], new Vector3(loc.x, hotspotPrefabs[0].transform.position.y, loc.z), Quaternion.identity);
		// Every spawned hotspot is numbered 0, which is the id HotspotForID has to match.
		hs.hotspotNum = 0;
		hs.Show(false);
		hotspots.Add(hs);
	}
	
	public void EndTurn()
	{
		StartCoroutine(EndTurnHelper());
	}
	
	IEnumerator EndTurnHelper()
	{
		// Calls made while no turn is running do nothing, so repeated EndTurn calls end a turn
		// only once.
		if(roundActive == false)
			yield break;
		
		Debug.Log ("end turn");
		roundActive = false;
		
		StopCoroutine("TurnHelper");
		
		SingletonScript<DunkRunway>.i.Hide();
		
		SingletonScript<PlayerManager>.i.Players[0].DunkPower = 0;
		SingletonScript<PlayerManager>.i.Players[1].DunkPower = 0;
		
		SingletonScript<BallRacks>.i.HideAll();
		
		//Switch the active player and camera perspective
		if(SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP)
		{	
			if(SingletonScript<Controller>.i.Visible)
				SingletonScript<Controller>.i.Hide(false);

			//Reset the shared game timer if necessary
			if(SingletonScript<MultiplayerGameManager>.i.multiplayerGame && CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
			{
				ByteStream bs = new ByteStream();
				bs.Serialize((int)PacketType.END_TURN);
				MultiplayerManager.SendPacket(bs.Bytes, true);
			}
			
			
			// roundNumber still holds the finished round, so swaps follow rounds 1-3 and the
			// camera moves to the next round's player. For example, after round 1 OtherPlayer is
			// the client, who plays round 2.
			if(roundNumber == 1 || roundNumber == 2 || roundNumber == 3)
			{
				Debug.Log("swapping players ==");
				SwapPlayers();
				
				SingletonScript<GameCamera>.i.FollowingPlayer = OtherPlayer();
			}
		}
		else
		{
			// Other game types swap after every turn.
			SwapPlayers();
		}
		
		// A non-networked game always starts another turn here. In a networked game, the side that
		// did not just play either starts the next turn or, once roundNumber reaches 4, ends the
		// game and sends GAME_END.
		if(!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || CurrentActivePlayer() != SingletonScript<PlayerManager>.i.MainPlayer)
		{
			//End the game if it's multiplayer
			if(SingletonScript<MultiplayerGameManager>.i.multiplayerGame && roundNumber >= 4)
			{
				SingletonScript<GameManager>.i.EndGame(EndGameType.FinishedAroundTheWorld, SingletonScript<PlayerManager>.i.MainPlayer);
				
				//Send that you've finished the game
				ByteStream bs = new ByteStream();
				bs.Serialize((int)PacketType.GAME_END);
				bs.Serialize((int)EndGameType.FinishedAroundTheWorld);
				
				MultiplayerManager.SendPacket(bs.Bytes, true);
			}
			else
			{
				StartTurn(RandomRackSpots());
			}
			
			
		}
		
		yield return null;
	}
	
	void SwapPlayers()
	{
		// Sends Players[0] and Players[1] to opposite start points. If the finished turn was the
		// main player's, Players[0] walks to the second point and Players[1] to the first,
		// otherwise the reverse. Both stay locked at 1.2 times base speed until
		// playerAtPointCallback2 runs.
		bool currentIsMain = CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer;
		
		Vector3 p1Start = Court.current.Location("Around The World").Find("1").transform.position;
		Vector3 p2Start = Court.current.Location("Free Throw Transform").position + Vector3.right * 13 + Vector3.forward * 33;
		
		Vector3 p1Destination = currentIsMain ? p2Start : p1Start;
		SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[0].SetTarget(null, p1Destination, playerAtPointCallback2);
		SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[0].BaseSpeed * 1.2f);
		
		Vector3 p2Destination = currentIsMain ? p1Start : p2Start;
		SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[1].SetTarget(null, p2Destination, playerAtPointCallback2);
		SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[1].BaseSpeed * 1.2f);
	}
	
	public Player CurrentActivePlayer()
	{
		// Single-player games always get MainPlayer. Otherwise the server plays rounds up to 1 and
		// round 3, and the client plays round 2 and rounds 4 onward, e.g. roundNumber 2 gives
		// clientPlayer.
		if(SingletonScript<GameManager>.i.SingleplayerGame)
			return SingletonScript<PlayerManager>.i.MainPlayer;
		
		//Host starts, then one extra
		if(roundNumber == -1 || roundNumber <= 1 || roundNumber == 3)
			return SingletonScript<MultiplayerManager>.i.serverPlayer;
		
		return SingletonScript<MultiplayerManager>.i.clientPlayer;
		
	}
	
	//overkill
	public Player OtherPlayer()
	{
		// Gives the opposite of CurrentActivePlayer for the same roundNumber, except that
		// single-player games get MainPlayer here as well.
		if(SingletonScript<GameManager>.i.SingleplayerGame)
			return SingletonScript<PlayerManager>.i.MainPlayer;
		
		//Host starts, then one extra
		if(roundNumber == -1 || roundNumber <= 1 || roundNumber == 3)
			return SingletonScript<MultiplayerManager>.i.clientPlayer;
		
		return SingletonScript<MultiplayerManager>.i.serverPlayer;
	}

	private void playerAtPointCallback2(Player player)
	{
		// Player numbers 1 and 3 take idle pose 2 at their start point and others take pose 0.
		// Switching to Free control then ends the lock SwapPlayers set.
		if(player.PlayerNum == 1 || player.PlayerNum == 3)
		{
			player.playerAnimator.SetIdle(2);
		}
		else
		{
			player.playerAnimator.SetIdle(0);
		}
		
		player.SetMovementSpeed(1);
		player.SetControlState(PlayerAgent.MovementType.Free);
		
		player.FacePosition(SingletonScript<CourtManager>.i.RightBasket.transform.position);
	}
	
	//After each round started or controls can switch
	public void UpdateControls()
	{
		// The on-screen controller shows only during the main player's turn, and it is hidden only
		// if it is currently visible.
		bool currentMain = CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer;
		
		//Hide the controller when it's not the main players turn
		if(currentMain)
		{
			SingletonScript<Controller>.i.Show(false);
		}
		else
		{
			if(SingletonScript<Controller>.i.Visible)
			{
				SingletonScript<Controller>.i.Hide(false);
			}
		}
	}
	
	void ClearCourt()
	{
		foreach(Hotspot hs in hotspots)
		{
			Destroy(hs.gameObject);
		}
		hotspots.Clear();
		
		// Also clears the court manager's record of used spots.
		SingletonScript<CourtManager>.i.ClearSpotsUsed();
	}
	
	public void Reset()
	{
		// Stops every coroutine on this object, including a pending NewGameHelper and any turn
		// loop, before clearing the court.
		StopAllCoroutines();
		ClearCourt();
	}
	
	public void RemoveHotspot(Hotspot spot)
	{
		if(!SingletonScript<GameManager>.i.AroundTheWorldGame)
			return;
		
		// Taking the hotspot out of the list makes TurnHelper spawn a replacement on its next
		// poll; the object itself is not destroyed here.
		hotspots.Remove(spot);
	}
	
	public void EndGame()
	{
		Reset ();
	}
	
	void stunEvent(Player player, Ball ball)
	{
		// Stuns without a ball are ignored; in this mode the ball is passed to Die with 0.8.
		if(ball == null)
			return;
		
		if(SingletonScript<GameManager>.i.AroundTheWorldGame)
		{
			ball.Die(0.8f);
		}
	}
	
	void gameClockExpiredEvent()
	{
		if(SingletonScript<GameManager>.i.AroundTheWorldGame)
		{
			// When the clock runs out, the game ends with OtherPlayer, meaning the player not on
			// turn for the current roundNumber.
			SingletonScript<GameManager>.i.EndGame(EndGameType.GameClockExpired, OtherPlayer());
		}
	}
	
	void titleLaunchedEvent()
	{
		StopCoroutine("TurnHelper");
	}
	/// <summary>
	/// Dunking
	/// </summary>
	void dunkPowerFullEvent(Player player)
	{
		// The dunk runway appears only when the full dunk power belongs to the player on turn.
		if(!SingletonScript<GameManager>.i.AroundTheWorldGame)
			return;

		if(CurrentActivePlayer() != player)
			return;
		
		SingletonScript<DunkRunway>.i.Show();
	}
	
	public Hotspot HotspotForID(int id)
	{
		// A linear search. SpawnHotspot numbers every hotspot 0, so only id 0 can match.
		foreach(Hotspot hs in hotspots)
		{
			if(hs.hotspotNum == id)
			{
				return hs;
			}
		}
		
		Debug.Log ("Didn't find hotspot with id: " + id);
		return null;
	}
}
