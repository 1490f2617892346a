using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The players of the game in slot order. Arcade: 0 the selected character, 1 its teammate, 2 the
/// opponent and 3 the opponent's teammate. Multiplayer: 0 this copy's player, 1 the other copy's;
/// the server's player is team 0 and number 0. Other modes: the selected character alone.
/// </summary>
public class PlayerManager : SingletonScript<PlayerManager> {
	public AudioClip[] catchClips;
	public AudioClip[] clapClips;
	public AudioClip passClip;
	public AudioClip loseBallClip;
	public AudioClip grabBallFromRackClip;
	public AudioClip cheerClip;

	public List<Player> Players = new List<Player>();
	public Player MainPlayer { get; set; }
	/// <summary>
	/// The character the other side plays: the team-match opponent's first player, or the other copy's choice.
	/// </summary>
	public int OpponentID { get; private set; }

	public bool bigHeads {
		get { return PlayerPrefs.GetInt("BigHeads", 0) == 1; }
	}

	public void SetBigHeads (bool on) {
		PlayerPrefs.SetInt("BigHeads", on ? 1 : 0);
		foreach (Player p in Players) {
			if (p != null) {
				ScaleHead(p);
			}
		}
		// The store's two players, which may be hidden on the Dunks page, are not in Players.
		if (StoreManager.Exists() && StoreManager.i.CustomizePlayer != null) {
			ScaleHead(StoreManager.i.CustomizePlayer);
			ScaleHead(StoreManager.i.CustomizePlayerTeammate);
		}
	}

	public void ScaleHead (Player p) {
		Transform head = p.animator.GetBoneTransform(HumanBodyBones.Head);
		if (head != p.transform) {
			head.localScale = Vector3.one * (bigHeads ? 1.6f : 1f);
		}
	}

	public void NewGame () {
		ClearPlayers();
		GameManager gm = SingletonScript<GameManager>.i;
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		CourtManager court = SingletonScript<CourtManager>.i;
		int selected = cm.SelectedCharacterID;

		if (gm.MultiplayerGame) {
			bool server = SingletonScript<MultiplayerManager>.i.isServer;
			OpponentID = SingletonScript<MultiplayerGameManager>.i.opponentSelectedCharacter;
			Player local = AddPlayer(selected, server ? 0 : 1, false);
			AddBallAbilities(local);
			Player remote = AddPlayer(OpponentID, server ? 1 : 0, false, SingletonScript<MultiplayerGameManager>.i.opponentSelectedShoes);
			local.PlayerNum = server ? 0 : 1;
			remote.PlayerNum = server ? 1 : 0;
			local.TargetBasket = remote.TargetBasket = court.RightBasket;
			SingletonScript<MultiplayerManager>.i.serverPlayer = server ? local : remote;
			SingletonScript<MultiplayerManager>.i.clientPlayer = server ? remote : local;
			SingletonScript<MultiplayerManager>.i.opponentPlayer = remote;
			MainPlayer = local;
			return;
		}

		MainPlayer = AddPlayer(selected, 0, false);
		AddBallAbilities(MainPlayer);
		if (gm.ArcadeGame) {
			OpponentID = cm.TeamForID(SingletonScript<TeamMatchManager>.i.NextOpponent()).players[0];
			if (gm.GameType == GameType.ArcadeOneOnOne) {
				AddBot(Vector3.zero, 1, OpponentID);
				return;
			}
			Player teammate = AddBot(Vector3.zero, 0, cm.OtherCharForID(selected)).Player;
			Player opponent = AddBot(Vector3.zero, 1, OpponentID).Player;
			Player opponentTeammate = AddBot(Vector3.zero, 1, cm.OtherCharForID(OpponentID)).Player;
			MainPlayer.Teammate = teammate;
			teammate.Teammate = MainPlayer;
			opponent.Teammate = opponentTeammate;
			opponentTeammate.Teammate = opponent;
		}
	}

	/// <summary>
	/// The selected ball adds its shooting to the player who plays with it.
	/// </summary>
	void AddBallAbilities (Player p) {
		BallItem ball = SingletonScript<CharacterManager>.i.BallForID(SingletonScript<CharacterManager>.i.SelectedBallID);
		if (ball != null) {
			p.shooting2PtAbility += ball.shooting2PtAbility;
			p.shooting3PtAbility += ball.shooting3PtAbility;
		}
	}

	/// <summary>
	/// A new player of the character (a random one for -1) in the next slot, shooting at the basket
	/// of its team, wearing the shoes (those on the character for -1) and what they add.
	/// </summary>
	Player AddPlayer (int charID, int teamNum, bool computer, int shoesID = -1) {
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		if (charID < 0) {
			Team team = cm.teams[Random.Range(0, cm.teams.Length)];
			charID = team.players[Random.Range(0, team.players.Length)];
		}
		Player p = cm.InstantiatePlayer(charID);
		Shoes shoes = cm.ShoesForID(shoesID) ?? cm.ShoesOnCharacter(charID);
		cm.SetShoesTexture(p, p.mainRenderer.material.mainTexture as Texture2D, shoes.id);
		p.dunkAbility += shoes.dunkAbility;
		p.stealAbility += shoes.stealAbility;
		p.speedAbility += shoes.speedAbility;
		// A person runs as fast as the character and shoes allow; Bot.SetSpeed sets a bot's speed.
		if (!computer) {
			p.BaseSpeed = cm.speedRange.Lerp(p.speedAbility);
		}
		p.TeamNum = teamNum;
		p.PlayerNum = Players.Count;
		p.computerControlled = computer;
		p.TargetBasket = teamNum == 0 ? SingletonScript<CourtManager>.i.RightBasket : SingletonScript<CourtManager>.i.LeftBasket;
		p.transform.position = Court.current != null ? p.GetDefaultCourtPos() : Vector3.zero;
		Players.Add(p);
		return p;
	}

	public Bot AddBot (Vector3 pos, int teamNum, int charID) {
		Player p = AddPlayer(charID, teamNum, true);
		p.transform.position = pos;
		return p.gameObject.AddComponent<Bot>();
	}

	public void RemoveBot (Player p) {
		Players.Remove(p);
	}

	public void ClearPlayers () {
		foreach (Player p in Players) {
			if (p != null) {
				Destroy(p.gameObject);
			}
		}
		Players.Clear();
		MainPlayer = null;
	}

	public void HidePlayers () {
		foreach (Player p in Players) {
			if (p != null) {
				Utilityx.SetVisibility(p.transform, false);
			}
		}
	}

	public void ShowPlayers () {
		foreach (Player p in Players) {
			if (p != null) {
				Utilityx.SetVisibility(p.transform, true);
			}
		}
	}

	public List<Player> PlayersForTeamNum (int teamNum) {
		return Players.FindAll(p => p != null && p.TeamNum == teamNum);
	}

	public Player PlayerForNum (int playerNum) {
		return Players.Find(p => p != null && p.PlayerNum == playerNum);
	}

	/// <summary>
	/// True while someone on the main player's team holds a ball.
	/// </summary>
	public bool TeamHasBall () {
		foreach (Player p in PlayersForTeamNum(MainPlayer.TeamNum)) {
			if (p.HoldingBall != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every player but except stops (or starts again) touching the ball.
	/// </summary>
	public void IgnoreBallCollisions (Ball ball, bool ignore, Player except = null) {
		foreach (Player p in Players) {
			if (p == null || p == except || p.characterController == null) {
				continue;
			}
			Physics.IgnoreCollision(ball.MainCollider, p.characterController, ignore);
			Physics.IgnoreCollision(ball.TriggerCollider, p.characterController, ignore);
		}
	}
}
