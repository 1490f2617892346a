using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerManager : SingletonScript<MultiplayerManager>
{

	public bool isServer = true;
	public string opponentName = "Opponent_Name51";
	public bool connected = false;
	public WinType winType;

	private bool opponentConnected = false;
	private bool opponentReady = false;
	private float handshakeSeed;
	private Queue<byte[]> packetQueue = new Queue<byte[]>();

	private bool matchReady = false;
	private bool opponentMatchReady = false;
	public float matchStartTime = -1f;
	private bool matchActive = false;

	private bool rematchReady = false;
	private bool opponentWantsRematch = false;
	public string winnersName = string.Empty;

	public Player serverPlayer;
	public Player clientPlayer;
	public Player opponentPlayer;

	bool settingUpScene = false;

	#region UnityEvents
	public static event Action playerWantsRematchEvent;
	public static event Action opponentWantsRematchEvent;
	public static event Action opponentDisconnectedEvent;
	public static event Action connectingEvent;
	public static event Action leaveEvent;
	#endregion

	#region Properties
	public bool MatchActive { get { return matchActive; } }
	#endregion

	#region Event Handling
	void OnEnable()
	{
		Prime31.GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        Prime31.GPGMultiplayerManager.onWaitingRoomCompletedEvent += onWaitingRoomCompletedEvent;
        Prime31.GPGMultiplayerManager.onJoinedRoomEvent += onJoinedRoomEvent;
        Prime31.GPGMultiplayerManager.onRoomConnectedEvent += onRoomConnectedEvent;
        Prime31.GPGMultiplayerManager.onRoomCreatedEvent += onRoomCreatedEvent;
        Prime31.GPGMultiplayerManager.onConnectedToRoomEvent += onConnectedToRoomEvent;
        Prime31.GPGMultiplayerManager.onInvitationReceivedEvent += onInvitationReceivedEvent;
        Prime31.GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;

        Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}
	
	void OnDisable()
	{
		Prime31.GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        Prime31.GPGMultiplayerManager.onWaitingRoomCompletedEvent -= onWaitingRoomCompletedEvent;
        Prime31.GPGMultiplayerManager.onJoinedRoomEvent -= onJoinedRoomEvent;
        Prime31.GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
        Prime31.GPGMultiplayerManager.onRoomCreatedEvent -= onRoomCreatedEvent;
        Prime31.GPGMultiplayerManager.onConnectedToRoomEvent -= onConnectedToRoomEvent;
        Prime31.GPGMultiplayerManager.onInvitationReceivedEvent -= onInvitationReceivedEvent;
        Prime31.GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;

        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}

	#endregion

	#region Initialization
	void Awake()
	{
		connected = false;
	}
	#endregion

	#region Connecting
	public string Alias()
	{
#if UNITY_IPHONE
		return string.Empty;
#elif UNITY_ANDROID
		if (Prime31.PlayGameServices.getLocalPlayerInfo() == null) 
		{
			return string.Empty;
		}

		return Prime31.PlayGameServices.getLocalPlayerInfo().name;
#else
		return string.Empty;
#endif
	}

	void Reset()
	{
		winnersName = string.Empty;
		matchStartTime = -1f;
		opponentMatchReady = false;
		matchReady = false;

		handshakeSeed = UnityEngine.Random.Range(-500f, 1000f);

		opponentConnected = false;
		opponentReady = false;
		connected = true;

		matchActive = false;

		if (leaveEvent != null)
		{
			leaveEvent();
		}

		StopCoroutine("WaitForMatchConnect");
		StopCoroutine("BeginMatchHelper");
		StopCoroutine("WaitForRematch");
		packetQueue.Clear();

		Debugx.Log("reseting multiplayer");

	}

	public void ShowMatchmaker(GameType gameType)
	{

		if (!Prime31.PlayGameServices.isSignedIn())
		{
			Debugx.Log("authing");
			Prime31.PlayGameServices.authenticate();
			return;
		}

		Debugx.Log("showing matchmaker");

		Reset();
		NetworkTime.Reset();

#if UNITY_ANDROID
		Prime31.GPGMultiplayer.showPlayerSelector(1, 1, 1);
#endif

		if (connectingEvent != null) { connectingEvent(); }

		AnalyticsManager.TrackEvent("Show Matchmaker");
		PlayerPrefs.SetInt("GameType", (int)gameType);

		if (Application.isEditor)
		{
			connected = true;

			if (FindObjectOfType(typeof(TitleManager)) != null)
			{
				TitleManager.i.gameObject.SendMessage("MultiplayerGameStart", gameType);
			}
			else if (FindObjectOfType(typeof(GameManager)) != null)
			{
				GameManager.i.gameObject.SendMessage("MultiplayerGameStart", gameType);
			}

		}
	}

	#endregion

	#region Packets

	private void ReceivePacket(byte[] packet)
	{
		if (!connected) { return; }

		ByteStream stream = new ByteStream(packet);
		int type = 0;
		stream.Deserialize(ref type);
		switch ((PacketType)type)
		{
			case PacketType.DISCONNECT:
				SingletonScript<MultiplayerManager>.i.OpponentDisconnect(DisconnectReason.OpponentLeft);
				break;
			case PacketType.OPPONENT_READY:
				SingletonScript<MultiplayerManager>.i.OpponentReadyMessage(stream);
				break;
			case PacketType.OPPONENT_READY_ACK:
				SingletonScript<MultiplayerManager>.i.OpponentReadyAckMessage(stream);
				break;
			case PacketType.MATCH_START_TIME:
				SingletonScript<MultiplayerManager>.i.MatchStartTime(stream);
				break;
			case PacketType.TIME_REQUEST:
				NetworkTime.i.ReceiveTimeRequest(stream);
				break;
			case PacketType.CLOCK_SYNC:
				NetworkTime.i.clockSyncComplete();
				break;
			case PacketType.PLAYER_UPDATE:
				SingletonScript<MultiplayerManager>.i.PlayerUpdate(stream);
				break;
			case PacketType.GRAB_BALL:
				SingletonScript<MultiplayerManager>.i.GrabBall(stream);
				break;
			case PacketType.SHOOT_JUMP:
				SingletonScript<MultiplayerManager>.i.ShootBall(stream);
				break;
			case PacketType.SHOOT_RELEASE:
				SingletonScript<MultiplayerManager>.i.ShootReleaseBall(stream);
				break;
			case PacketType.DUNK:
				SingletonScript<MultiplayerManager>.i.Dunk(stream);
				break;
			case PacketType.DUNK_RELEASE:
				SingletonScript<MultiplayerManager>.i.DunkRelease(stream);
				break;
			case PacketType.SCORE:
				SingletonScript<MultiplayerManager>.i.Score(stream);
				break;
			case PacketType.STUN:
				SingletonScript<MultiplayerManager>.i.Stun(stream);
				break;
			case PacketType.TAUNT:
				SingletonScript<MultiplayerManager>.i.Taunt(stream);
				break;
			case PacketType.PASS:
				SingletonScript<MultiplayerManager>.i.PassBall(stream);
				break;
			case PacketType.SHOOTING_SPOT:
				SingletonScript<MultiplayerManager>.i.ShootingSpot(stream);
				break;
			case PacketType.START_ROUND:
				SingletonScript<MultiplayerManager>.i.StartRound(stream);
				break;
			case PacketType.END_ROUND:
				SingletonScript<MultiplayerManager>.i.EndRound(stream);
				break;
			case PacketType.START_TURN:
				SingletonScript<MultiplayerManager>.i.StartTurn(stream);
				break;
			case PacketType.END_TURN:
				SingletonScript<MultiplayerManager>.i.EndTurn(stream);
				break;
			case PacketType.GAME_END:
				SingletonScript<MultiplayerManager>.i.GameEnd(stream);
				break;
			case PacketType.OPPONENT_WANTS_REMATCH:
				SingletonScript<MultiplayerManager>.i.OpponentWantsRematch();
				break;
		}
	}

	void Update()
	{
		for (int i = 0; packetQueue.Count > 0 && i < 100; i++)
		{
			ReceivePacket(packetQueue.Dequeue());
		}
	}

	#endregion

	#region Event Handlers

	void authenticationSucceededEvent(string userID)
	{
#if UNITY_ANDROID
		string invitation = Prime31.PlayGameServices.getLaunchInvitation();
		Debugx.Log("logged in " + invitation);
		if (invitation != null)
		{
			Prime31.GPGMultiplayer.joinRoomWithInvitation(invitation);
		}
#endif
	}

	void authenticationFailedEvent(string reason)
	{
		Debugx.Log("sign in failed: " + reason);
	}

    // Multiplayer
    void onWaitingRoomCompletedEvent(bool success)
    {
        Debugx.Log("on waiting room copmleted " + success);
    }
    
    void onInvitationInboxCompletedEvent(bool didSucceed)
    {
        Debugx.Log("onInvitationInboxCompletedEvent. didSucceed: " + didSucceed );
    }
    
    void onInvitePlayersCompletedEvent(bool didSucceed)
    {
        Debugx.Log("onInvitePlayersCompletedEvent. didSucceed: " + didSucceed );
    }
    
    void onJoinedRoomEvent(Prime31.GPGRoom room, Prime31.GPGRoomUpdateStatus status)
    {
        Debugx.Log("on room joined");

		StartCoroutine("SetupMatch");
        
    }

	void onConnectedToRoomEvent()
	{
        Debugx.Log(" on room connected2");
	}

    void onInvitationReceivedEvent(string invitationID)
    {
        Prime31.GPGMultiplayer.showInvitationInbox();
        Debugx.Log("got invitation");
    }

    void onRoomConnectedEvent(Prime31.GPGRoom room, Prime31.GPGRoomUpdateStatus status)
    {
        Debugx.Log("on room connected");
        StartCoroutine("WaitForMatchConnect",GameType.ShootoutMP);

    }

    void onRoomCreatedEvent(Prime31.GPGRoom room, Prime31.GPGRoomUpdateStatus status)
    {
        Debugx.Log("on room created "+status);
    }

    void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] message)
    {
		packetQueue.Enqueue(message);
    }

	void alertButtonClickedEvent(string buttonName)
	{
		if (buttonName == "Okay")
		{
			if (FindObjectOfType(typeof(TitleManager)) != null)
			{
				TitleManager.i.ResetMenu();
			}
		}
	}

	#endregion

	#region Match Handling
	IEnumerator SetupMatch()
	{
        settingUpScene = true;
        Debugx.Log( "setting up match" );

		Reset();
		NetworkTime.Reset();
		
		PlayerPrefs.SetInt("ForceMultiplayer", 1);
		Application.LoadLevel("Hangar");
		
        Debugx.Log( "loading title" );
		yield return new WaitForSeconds( 3 );
		while (!TitleManager.Exists())
		{
			yield return null;
		}

        #if UNITY_ANDROID
		Prime31.GPGMultiplayer.showPlayerSelector(1, 1, 1);
        #endif
		
		if (connectingEvent != null) { connectingEvent(); }
        settingUpScene = false;
	}

	public void ManualConnect ()
	{
		ConnectingUI.i.Show( "CONNECTING TO PLAYER..." );
		
	}

	IEnumerator WaitForMatchConnect(GameType gt)
	{
        ///// confirm we're set up and ready to go
		Debugx.Log(">>>>>>>>> Setting Up Match");

		while (settingUpScene)
		{
			Debugx.Log("setting up scenes");
			yield return new WaitForSeconds(0.5f);
		}

		float timer = 0;
        while ((!opponentConnected || !opponentReady) && timer < 60f)
        {
            // send the other machine -> "im ready to begin" message
            if (!opponentReady)
            {
                var packet = new ByteStream();
                packet.Serialize((int)PacketType.OPPONENT_READY);
                packet.Serialize(handshakeSeed);
                packet.Serialize(Alias());
                packet.Serialize(CharacterManager.i.SelectedCharacterID);
				packet.Serialize(CharacterManager.i.ShoesOnCharacter(CharacterManager.i.SelectedCharacterID).id);
                packet.Serialize(CharacterManager.i.SelectedBallID);
                SendPacket(packet.Bytes, true);
            }

            Debugx.Log("opponentConnected: " + opponentConnected + " opponentReady: " + opponentReady);

			timer += 1f/5f;
            yield return new WaitForSeconds( 1f/5f );
        }

		if (timer >= 60f) 
		{
            Debugx.Log("timeout trying to connect");
			OpponentDisconnect(DisconnectReason.Timeout);
            yield break;
        }

		ConnectingUI.i.Show( "CONNECTING TO PLAYER..." );

		// the client will sync its time with the server (unless the client IS the server)
		if (!isServer)
		{
			NetworkTime.SyncWithPeer();
			Debugx.Log("Syncing time with peer");
		}

		// wait for the server to let us know we're synced
		Debugx.Log("waiting on time sync");
		while(!NetworkTime.clockSyncIsComplete)
		{
			yield return new WaitForSeconds(0.25f);
		}

		
		Debugx.Log(">>>>>>>>> Handshake complete");
		if (FindObjectOfType(typeof(TitleManager)) != null)
		{
			TitleManager.i.gameObject.SendMessage("MultiplayerGameStart", gt);
		}
		else if (FindObjectOfType(typeof(GameManager)) != null)
		{
			GameManager.i.gameObject.SendMessage("MultiplayerGameStart", gt);
		}

		yield return null;

	}

    public void OpponentReadyMessage(ByteStream packet)
	{
        var theirSeed = 0f;
	
		packet.Deserialize(ref theirSeed);
		packet.Deserialize(ref opponentName);
        packet.Deserialize(ref SingletonScript<MultiplayerGameManager>.i.opponentSelectedCharacter);
        packet.Deserialize(ref SingletonScript<MultiplayerGameManager>.i.opponentSelectedShoes);
        packet.Deserialize(ref SingletonScript<MultiplayerGameManager>.i.opponentSelectedBall);

        Debugx.Log(">>>>>>>>> Received Opponent Ready!");
		
		opponentConnected = true;
		
		// send the ack
		var ackPacket = new ByteStream();
		ackPacket.Serialize((int)PacketType.OPPONENT_READY_ACK);
		ackPacket.Serialize(Alias());
		ackPacket.Serialize(CharacterManager.i.SelectedCharacterID);
		ackPacket.Serialize(CharacterManager.i.ShoesOnCharacter(CharacterManager.i.SelectedCharacterID).id);
		ackPacket.Serialize(CharacterManager.i.SelectedBallID);
        SendPacket(ackPacket.Bytes, true);
		
		// determine who's server and who's not
		if (handshakeSeed > theirSeed)
		{
			isServer = true;
            Debugx.Log("we're the server");
		}
		else
		{
			isServer = false;
            Debugx.Log("we're not the server");
        }
        
	}
	
	public void OpponentReadyAckMessage(ByteStream packet)
	{
		opponentReady = true;
		packet.Deserialize(ref opponentName);
		packet.Deserialize(ref SingletonScript<MultiplayerGameManager>.i.opponentSelectedCharacter);
		packet.Deserialize(ref SingletonScript<MultiplayerGameManager>.i.opponentSelectedShoes);
        
        Debugx.Log(">>>>>>>>> Got Opponent Ack Message");
	}

	public bool MatchReady()
	{
		return matchReady;
	}
	
	IEnumerator BeginMatchHelper()
	{
		matchReady = false;
		matchStartTime = -1f;
		opponentWantsRematch = false;

		Debugx.Log(">>>>>>>>> Beginning match");
		while (!opponentMatchReady && !Application.isEditor)
		{
			if (isServer)
			{
				if (matchStartTime < 0f || matchStartTime < NetworkTime.Time())
				{
					ByteStream packet = new ByteStream();
					matchStartTime = NetworkTime.Time() + 4f;
					packet.Serialize((int)PacketType.MATCH_START_TIME);
					packet.Serialize(matchStartTime);
					Debugx.Log(matchStartTime + " " + NetworkTime.Time());

					Debugx.Log("sending match start time");
					SendPacket(packet.Bytes, true);
				}
			}

			yield return new WaitForSeconds(0.1f);
		}

		Debugx.Log(">>>>>>>>>>>> Match Ready");
		matchReady = true;
		matchActive = true;
	}

	public void MatchStartTime(ByteStream packet)
	{
		if (isServer)
		{
			opponentMatchReady = true;
			Debugx.Log(">>>>>>>>> Opponent (client) ready to begin match " + matchStartTime);
		}
		else
		{
			//The server sent this message

			// server says begin at such and such time
			packet.Deserialize(ref matchStartTime);
			opponentMatchReady = true;
			Debugx.Log(">>>>>>>>> Opponent (server) ready to begin match " + matchStartTime);

			//Send an ACK
			ByteStream ackPacket = new ByteStream();
			ackPacket.Serialize((int)PacketType.MATCH_START_TIME);
			SendPacket(ackPacket.Bytes, true);
		}
	}

	public void BeginMatch()
	{
		StartCoroutine("BeginMatchHelper");
	}
	#endregion

	#region Gameplay
	public void PlayerUpdate(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		float speed = 0f;
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		Vector3 movementDir = Vector3.zero;
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref speed);
		packet.Deserialize(ref position);
		packet.Deserialize(ref rotation);
		packet.Deserialize(ref movementDir);
		if ( CourtManager.i.GameOn == false )
			return;
		// update this player's position and all that
		Player updatedPlayer = PlayerManager.i.PlayerForNum(playerNum);
		if (updatedPlayer == null)
			return;

		if ( packetTime > updatedPlayer.LastPlayerUpdateTime ) {
			updatedPlayer.MultiplayerStateUpdate(position, rotation, speed);
			updatedPlayer.previousMovementDir = movementDir;
			updatedPlayer.LastPlayerUpdateTime = packetTime;
        }
    }
	
	public void PassBall(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);

		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			
			if (player != null)
			{
					player.Pass();
			}
		}
	}	

	public void GrabBall(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		Vector3 position = Vector3.zero;
		int racknum = 0;
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref position);
		packet.Deserialize(ref racknum);
		if ( CourtManager.i.GameOn == false )
			return;
		Player player = PlayerManager.i.PlayerForNum(playerNum);
		BallRack rack = BallRacks.i.RackForNum(racknum);
		if (player != null && rack != null)
		{
			player.transform.position = position;
			player.previousMovementDir = Vector3.zero;
			rack.GiveBall(player);
			
		}

	}

	public void ShootBall(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		Vector3 position = Vector3.zero;
		Vector3 jumpShootTargetVector = Vector3.zero;

		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref position);

		packet.Deserialize(ref jumpShootTargetVector);
		
		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			
			if (player != null)
			{
				player.transform.position = position;

				player.previousMovementDir = Vector3.zero;
				if (player.HoldingBall == null) 
				{
					Debugx.Log("Other player not holding a ball!");

					Ball ball = BallManager.i.CreateBall(Vector3.up * 5f, SingletonScript<MultiplayerGameManager>.i.opponentSelectedBall);
					ball.Follow(player);
				}

				player.ShootJump(jumpShootTargetVector);
			}
		}
	}

	public void ShootReleaseBall(ByteStream packet)
	{

		float packetTime = 0f;
		int playerNum = 0;
		int willScore = 0;
		float normalizedPower = 0f ;
		int targetNumCount = 0 ;
		List<int> targetNums = new List<int>();
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref willScore);
		packet.Deserialize(ref normalizedPower);

		packet.Deserialize(ref targetNumCount);
		if (targetNumCount > packet.Bytes.Length)
		{
			return;
		}
		for (int i = 0; i < targetNumCount; i ++)
		{
			int targetNum = 0 ; 
			packet.Deserialize(ref targetNum);
			targetNums.Add(targetNum);
		}
		
		if ( matchActive ) {
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			
			if (player != null && player.IsJumpShooting())
			{
				player.ShootRelease(willScore == 1, normalizedPower);
			}
			else
			{
				Debugx.Log("Uh oh, got shoot release event but the player isn't shooting!");
			}
		}
	}

	public void Dunk(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		Vector3 position = Vector3.zero;
	    int dunkNum = 0;
		int unused = 0;

		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref position);
	    packet.Deserialize(ref dunkNum);
	    packet.Deserialize(ref unused);
		
		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			if (player != null)
			{
				player.DunkPower = 1f;
				player.transform.position = position;
			}
			
			if (player != null && player.CanDunk(false) )
			{
				player.Dunk(dunkNum);

			}
			else
			{
				Debugx.Log("Uh oh, got dunk event but player can't dunk!");
			}
		}
		
	}

	public void DunkRelease(ByteStream packet)
	{
		
		float packetTime = 0f;
		int playerNum = 0;
		int willScore = 0;
		
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref willScore);
		
		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			
			if ( player != null && player.IsDunking() && player.HoldingBall != null)
			{
				player.HoldingBall.SetShotWillScore(willScore == 1);
				
			}
			else
			{
				Debugx.Log("Uh oh, got shoot release event but the player isn't dunking!");
			}
		}
		
		
	}
	
	
	[ContextMenu("Remote Score Test")]
	void RemoteScoreTest()
	{
		int points = 10;
		var player = PlayerManager.i.PlayerForNum(opponentPlayer.PlayerNum);
        SingletonScript<CourtManager>.i.Score(player, null, points, ShotType.Regular);
	}

	public void Score(ByteStream packet)
	{
		int playerNum = 0;
		int points = 0;
        var shotType = 0;
        
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref points);
        packet.Deserialize(ref shotType);

		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			if (player == null)
			{
				return;
			}
            SingletonScript<CourtManager>.i.Score(player, null, points, (ShotType)shotType);
		}
	}

	public void Stun(ByteStream packet)

	{
		float packetTime = 0f;
		int playerNum = 0;
		Vector3 position = Vector3.zero;
		Vector3 direction = Vector3.zero;
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref position);
		packet.Deserialize(ref direction);
		
		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			if (player == null)
			{
				return;
			}
			player.transform.position = position;
			player.Stun(direction);
		}
	}
	
	public void Taunt(ByteStream packet)
	{
		float packetTime = 0f;
		int playerNum = 0;
		int taunt = 0;
		
		packet.Deserialize(ref packetTime);
		packet.Deserialize(ref playerNum);
		packet.Deserialize(ref taunt);

		if ( matchActive )
		{
			Player player = PlayerManager.i.PlayerForNum(playerNum);
			if (player == null)
			{
				return;
			}
			player.Taunt(taunt, true);
		}
	}

	public void ShootingSpot(ByteStream packet)
	{
		int spot = 0;
		
		packet.Deserialize(ref spot);

		if (!matchActive)
		{
			return;
		}
		
		SingletonScript<ShootoutGameManager>.i.ShowOpponentSpot(spot);
	}

	public void StartRound(ByteStream packet)
	{
		float packetTime = 0f;
		List<Vector3> obstacles = new List<Vector3>();
		List<Vector3> hotspots = new List<Vector3>();
		int listCount = 0;
		Vector3 position = Vector3.zero;
		


		packet.Deserialize(ref listCount);
		if (listCount > packet.Bytes.Length)
		{
			return;
		}
		for (int i = 0; i < listCount; i ++)
		{
			packet.Deserialize(ref position);
			obstacles.Add(position);
		}
		packet.Deserialize(ref listCount);	
		if (listCount > packet.Bytes.Length)
		{
			return;
		}
		for (int i = 0; i < listCount; i ++)
		{
			packet.Deserialize(ref position);
			hotspots.Add(position);
		}
		SingletonScript<HotspotsGameManager>.i.obstaclesList = obstacles;
        SingletonScript<HotspotsGameManager>.i.hotspotsList = hotspots;
        SingletonScript<HotspotsGameManager>.i.StartRound(false);
	}

	public void EndRound(ByteStream packet)
	{

		if (GameManager.Exists() && GameManager.i.HotspotsGame)
		{
			HotspotsGameManager.i.EndRound();
		}
	}

	public void StartTurn(ByteStream packet)
	{
		if (GameManager.Exists() && GameManager.i.AroundTheWorldGame)
		{
			List<int> rackSpots = new List<int>();
			int listCount = 0;
			int rackSpot = 0;
			packet.Deserialize(ref listCount);
			if (listCount > packet.Bytes.Length)
			{
				return;
			}
			for (int i = 0; i < listCount; i++) 
			{
				packet.Deserialize(ref rackSpot);
				rackSpots.Add(rackSpot);
			}
			AroundTheWorldGameManager.i.StartTurn(rackSpots);
		}
	}

	public void EndTurn(ByteStream packet)
	{
		if (GameManager.Exists() && GameManager.i.AroundTheWorldGame)
		{
			AroundTheWorldGameManager.i.EndTurn();
		}
	}

	public void EndMatch(EndGameType endReason, Player winner)
	{
		if (!matchActive) { return; }

		if (endReason == EndGameType.NormalWin)
		{
			if (winner == PlayerManager.i.MainPlayer)
			{
				winnersName = Alias();
				winType = WinType.Win;
			}
			else
			{
				winnersName = opponentName;
				winType = WinType.Loss;
			}
		}
		else if (endReason == EndGameType.FinishedHotspots ||
				 endReason == EndGameType.FinishedAroundTheWorld ||
		         endReason == EndGameType.FinishedShootout)
		{
			winType = CourtManager.i.OurScore() > CourtManager.i.OpponentScore() ? WinType.Win : WinType.Loss;

			if (CourtManager.i.OurScore() == CourtManager.i.OpponentScore())
			{
				winType = WinType.Draw;
			}
			Debugx.Log("Multiplayer WinType: "+winType);
		}


		rematchReady = false;
		matchActive = false;
	}
	
	public void GameEnd(ByteStream packet)
	{
		if (!matchActive || !CourtManager.i.GameOn)
		{
			return;
		}

		int endType = 0;
		packet.Deserialize(ref endType);
		
		if (endType == (int)EndGameType.Quit) //QUIT!!!
		{
			endType = (int)EndGameType.NormalWin;
		}
		
		GameManager.i.EndGame((EndGameType)endType, opponentPlayer);
		
		MultiplayerManager.i.EndMatch((EndGameType)endType, opponentPlayer);
		
		Debugx.Log(">>>>>>>>> Game Ending");
	}

	public void LeaveMatch() 
	{
		Debugx.Log("leaving match");

		ByteStream packet = new ByteStream();
		packet.Serialize((int)PacketType.DISCONNECT);
		SendPacket(packet.Bytes, true);
		
		Prime31.GPGMultiplayer.leaveRoom();


		Reset();
		NetworkTime.Reset();
	}

	public void Rematch()
	{
		if (rematchReady) { return; }

		if (playerWantsRematchEvent != null)
		{
			playerWantsRematchEvent();
		}

		Debugx.Log(">>>>>>>>>>> Player Wants Rematch");
		
		Reset();
		StartCoroutine("WaitForRematch");
	}

	IEnumerator WaitForRematch()
	{
		rematchReady = true;
		  
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.OPPONENT_WANTS_REMATCH);
			SendPacket(packet.Bytes, true);
		}

		float timer = 0f;

		while (!opponentWantsRematch && !Application.isEditor)
		{
			if (timer > 1f)
			{
				ByteStream packet = new ByteStream();
				packet.Serialize((int)PacketType.OPPONENT_WANTS_REMATCH);
				SendPacket(packet.Bytes, true);
				timer = 0f;
			}

			yield return new WaitForSeconds(0.1f);
			timer += 0.1f;
		}
		
		matchActive = true;
		GameManager.i.Rematch();
		opponentWantsRematch = false;
	}

	public bool WaitingForRematch()
	{
		return rematchReady && !opponentWantsRematch;
	}

	public void OpponentWantsRematch()
	{
		opponentWantsRematch = true;
		Debugx.Log(">>>>>>>>> Other player wants rematch");
		if (opponentWantsRematchEvent != null)
		{
			opponentWantsRematchEvent();
		}
	}

	void OpponentDisconnect(DisconnectReason reason)
	{
		if (!connected) { return; }

		connected = false;

		Debugx.Log("opponent disconnected");
		// Stop all multiplayer coroutines before loading the scene up
		StopCoroutine("WaitForMatchConnect");
		StopCoroutine("BeginMatchHelper");
		StopCoroutine("WaitForRematch");

		if (matchActive && CourtManager.i.GameOn)
		{
			GameManager.i.EndGame(EndGameType.Quit, opponentPlayer);
		}

		// title manager is loaded, so the disconnect happened during matchmaking
		if (FindObjectOfType(typeof( TitleManager )) != null)
		{
			if (reason == DisconnectReason.OpponentLeft)
			{
				Prime31.EtceteraAndroid.showAlert("Opponent Left", "Your opponent has left the match", "Okay");

			}
			else if (reason == DisconnectReason.Timeout)
			{
				Prime31.EtceteraAndroid.showAlert("Timeout", "Connection timed out", "Okay");
			}

            TitleManager.i.ResetMenu();
		}

		if (opponentDisconnectedEvent != null)
		{
			opponentDisconnectedEvent();
		}
	}

	void OnApplicationQuit()
	{
		if (matchActive)
		{
			LeaveMatch();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause && matchActive)
		{
			LeaveMatch();
		}
	}
	#endregion

	#region Static Methods
	public static void SendPacket(byte[] bytes, bool reliable)
	{
        if (reliable)
        {
            Prime31.GPGMultiplayer.sendReliableRealtimeMessageToAll(bytes);
        }
        else
        {
            Prime31.GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
        }
	} 
	#endregion

}

public enum PacketType
{
	DISCONNECT,
	OPPONENT_READY,
	OPPONENT_READY_ACK,
	MATCH_START_TIME,
	TIME_REQUEST,
	CLOCK_SYNC,
	OPPONENT_WANTS_REMATCH,
	PLAYER_UPDATE,
	GRAB_BALL,
	SHOOT_JUMP,
	SHOOT_RELEASE,
	DUNK,
	DUNK_RELEASE,
	SCORE,
	STUN,
	TAUNT,
	PASS,
	SHOOTING_SPOT,
	START_ROUND,
	END_ROUND,
	START_TURN,
	END_TURN,
	GAME_END
}
