using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rosters (characters, teams, shoes, balls and dunks), what the player has selected and what
/// is unlocked. Unlocks and selections live in PlayerPrefs; an item that costs nothing is unlocked
/// from the start. A character belongs to the team whose players list holds its id.
/// </summary>
public class CharacterManager : SingletonScript<CharacterManager> {
	public Player playerPrefab;
	public Character[] characters;
	public Team[] teams;
	public Shoes[] shoes;
	public BallItem[] balls;
	public Dunk[] dunks;

	public Rangef speedRange = new Rangef(8f, 14f);
	public AnimationCurve dunkPowerIncreaseCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1.5f);
	public AnimationCurve levelingDifficultyCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);

	// Selection

	public int SelectedCharacterID {
		get { return PlayerPrefs.GetInt("SelectedCharacter", teams[0].players[0]); }
		set { PlayerPrefs.SetInt("SelectedCharacter", value); }
	}

	public int SelectedBallID {
		get { return PlayerPrefs.GetInt("SelectedBall", balls[0].id); }
		set { PlayerPrefs.SetInt("SelectedBall", value); }
	}

	public Shoes ShoesOnCharacter (int charID) {
		Shoes s = ShoesForID(PlayerPrefs.GetInt("Shoes_" + charID, shoes[0].id));
		return s != null ? s : shoes[0];
	}

	public void SetCharacterShoes (int charID, int shoesID) {
		PlayerPrefs.SetInt("Shoes_" + charID, shoesID);
	}

	// Lookups

	public Character CharacterForID (int charID) {
		return System.Array.Find(characters, c => c.id == charID);
	}

	public Team TeamForID (int teamID) {
		return System.Array.Find(teams, t => t.id == teamID);
	}

	public Team TeamForCharID (int charID) {
		return System.Array.Find(teams, t => System.Array.IndexOf(t.players, charID) >= 0);
	}

	/// <summary>
	/// The other player on the character's team.
	/// </summary>
	public int OtherCharForID (int charID) {
		Team team = TeamForCharID(charID);
		return team.players[0] == charID ? team.players[1] : team.players[0];
	}

	public BallItem BallForID (int id) {
		return System.Array.Find(balls, b => b.id == id);
	}

	public Shoes ShoesForID (int id) {
		return System.Array.Find(shoes, s => s.id == id);
	}

	public Dunk DunkForID (int id) {
		return System.Array.Find(dunks, d => d.id == id);
	}

	// Unlocks

	bool Unlocked (string kind, int id, int cost) {
		return cost == 0 || PlayerPrefs.GetInt("Unlocked" + kind + "_" + id, 0) == 1;
	}

	void Unlock (string kind, int id) {
		PlayerPrefs.SetInt("Unlocked" + kind + "_" + id, 1);
	}

	public bool TeamUnlocked (int teamID) {
		Team team = TeamForID(teamID);
		return team != null && Unlocked("Team", teamID, team.cost);
	}

	public bool PlayerUnlocked (int charID) {
		Team team = TeamForCharID(charID);
		return team != null && TeamUnlocked(team.id);
	}

	public bool BallUnlocked (int id) {
		BallItem ball = BallForID(id);
		return ball != null && Unlocked("Ball", id, ball.cost);
	}

	public bool ShoesUnlocked (int id) {
		Shoes s = ShoesForID(id);
		return s != null && Unlocked("Shoes", id, s.cost);
	}

	public bool DunkUnlocked (int id) {
		Dunk dunk = DunkForID(id);
		return dunk != null && Unlocked("Dunk", id, dunk.cost);
	}

	public void UnlockTeam (int teamID) { Unlock("Team", teamID); }
	public void UnlockBall (int id) { Unlock("Ball", id); }
	public void UnlockShoes (int id) { Unlock("Shoes", id); }
	public void UnlockDunk (int id) { Unlock("Dunk", id); }

	// What the store shows: everything but rare items still locked.

	public List<Team> VisibleTeams () {
		return new List<Team>(teams).FindAll(t => !t.rareItem || TeamUnlocked(t.id));
	}

	public List<Shoes> VisibleShoes () {
		return new List<Shoes>(shoes).FindAll(s => !s.rareItem || ShoesUnlocked(s.id));
	}

	public List<BallItem> VisibleBalls () {
		return new List<BallItem>(balls).FindAll(b => !b.rareItem || BallUnlocked(b.id));
	}

	public List<Dunk> VisibleDunks () {
		return new List<Dunk>(dunks).FindAll(d => !d.rareItem || DunkUnlocked(d.id));
	}

	public int RandomDunk () {
		return dunks[Random.Range(0, dunks.Length)].id;
	}

	public int RandomUnlockedDunk () {
		List<Dunk> unlocked = new List<Dunk>(dunks).FindAll(d => DunkUnlocked(d.id));
		return unlocked.Count > 0 ? unlocked[Random.Range(0, unlocked.Count)].id : RandomDunk();
	}

	/// <summary>
	/// A scratch-off prize: coins, or one time in four (never in multiplayer) an item still locked.
	/// The first tutorial's prize is a pair of shoes still locked.
	/// </summary>
	public PossibleReward PossibleReward (bool multiplayerGame) {
		PossibleReward reward = new PossibleReward();
		reward.type = ScratchRewardType.Coins;
		reward.number = Random.Range(1, 11) * 50;
		bool firstTutorial = SingletonScript<GameManager>.Exists() && SingletonScript<GameManager>.i.TutorialGame && !SingletonScript<TutorialManager>.i.FinishedTutorial;
		if (!firstTutorial && (multiplayerGame || Random.Range(0, 4) != 0)) {
			return reward;
		}
		List<PossibleReward> locked = new List<PossibleReward>();
		foreach (Team t in teams) { if (!TeamUnlocked(t.id)) locked.Add(new PossibleReward(ScratchRewardType.Team, t.id)); }
		foreach (Shoes s in shoes) { if (!ShoesUnlocked(s.id)) locked.Add(new PossibleReward(ScratchRewardType.Shoes, s.id)); }
		foreach (BallItem b in balls) { if (!BallUnlocked(b.id)) locked.Add(new PossibleReward(ScratchRewardType.Ball, b.id)); }
		foreach (Dunk d in dunks) { if (!DunkUnlocked(d.id)) locked.Add(new PossibleReward(ScratchRewardType.Dunk, d.id)); }
		if (firstTutorial) {
			locked = locked.FindAll(r => r.type == ScratchRewardType.Shoes);
		}
		return locked.Count > 0 ? locked[Random.Range(0, locked.Count)] : reward;
	}

	// Players

	/// <summary>
	/// A player of the character: its name, its body texture, its head (big with big heads on), and
	/// abilities from its speed, accuracy and aggression (0 to 100).
	/// </summary>
	public Player InstantiatePlayer (int charID) {
		Player p = Instantiate(playerPrefab);
		p.id = charID;
		Character c = CharacterForID(charID);
		if (c != null) {
			p.name = c.playerName;
			p.playerName = c.playerName;
			p.speedAbility = c.speed / 100f;
			p.shooting2PtAbility = p.shooting3PtAbility = c.accuracy / 100f;
			p.stealAbility = p.dunkAbility = c.agression / 100f;
			p.mainRenderer.material.mainTexture = c.bodyTexture;
		}
		SingletonScript<PlayerManager>.i.ScaleHead(p);
		return p;
	}

	/// <summary>
	/// Puts the shoes' texture (Resources "Shoes/" + id) on the player over its body texture.
	/// </summary>
	public void SetShoesTexture (Player p, Texture2D baseTex, int shoesID) {
		p.SettingShoes = true;
		Texture2D shoesTex = Resources.Load("Shoes/" + shoesID, typeof(Texture2D)) as Texture2D;
		p.mainRenderer.material.mainTexture = shoesTex != null ? shoesTex : baseTex;
		p.SettingShoes = false;
	}
}
