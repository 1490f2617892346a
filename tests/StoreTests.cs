using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	const string Slots = "Playerboard/Balls/ballsGroupTransform/Slot ";
	const string Unlock = "Playerboard/Unlock/Unlock Button";
	const string Confirm = "Managers/DialogManager/Two Button Dialog(Clone)/Button 1";

	// From the title's main menu into the store, which opens on Teams, and back from there round
	// to the last page and on to the given one.
	static void Store(RosterState page) {
		Game.WaitFor("3D Menus/Main");
		Game.Tap("3D Menus/Main/Roster Button");
		EngineHost.Seconds(2);
		int pages = System.Enum.GetNames(typeof(RosterState)).Length;
		for (int n = 0; n < (pages - (int)page) % pages; n++) Game.Tap("Playerboard/Header/PreviousCategory Button");
		EngineHost.Seconds(2);
	}

	// Taps an item and its unlock button, checks the dialog's title and confirms the purchase. The
	// dialog covers the store, so a second tap on the unlock button opens no second dialog.
	static void Buy(string item, string title, string unlock = Unlock) {
		Game.Tap(item);
		Game.Tap(unlock);
		Assert.Equal(title, Object.FindObjectOfType<Dialog>().titleText.Text);
		Game.Tap(unlock);
		Game.Tap(Confirm);
		Assert.Null(Object.FindObjectOfType<Dialog>());
		EngineHost.Seconds(2);
	}

	// In the store a ball is bought for all the coins after the dialog is confirmed, and chosen; a dearer one is refused
	// for too few coins; the unlock and the coins left are still there when the game starts again from its saved prefs.
	[Fact]
	public void BuyingABallSpendsCoinsRefusesTooFewAndTheUnlockPersists() {
		string prefs = Game.Start("{\"FinishedTutorial\":1,\"Currency\":400}");
		Store(RosterState.Balls);

		Buy(Slots + "2", "Get Ball");
		Assert.Equal(0, CurrencyManager.i.Amount);
		Assert.True(CharacterManager.i.BallUnlocked(1001));
		Assert.Equal(1001, CharacterManager.i.SelectedBallID);

		Game.Tap(Slots + "3");
		Game.Tap(Unlock);
		Assert.Equal("Not Enough Coins", Object.FindObjectOfType<Dialog>().titleText.Text);
		// Back waits for the dialog's answer.
		Game.Key("escape");
		EngineHost.Seconds(1);
		Assert.False(Game.Shown("3D Menus/Main"));
		Assert.False(CharacterManager.i.BallUnlocked(1002));
		Assert.Equal(0, CurrencyManager.i.Amount);

		EngineHost.SavePrefs();
		HostMain.Start(prefs, 1);
		EngineHost.Frames(2);
		Assert.True(CharacterManager.i.BallUnlocked(1001));
		Assert.False(CharacterManager.i.BallUnlocked(1002));
		Assert.Equal(0, CurrencyManager.i.Amount);
	}

	// A team is bought on the teams page, and its first player becomes the selected character; a dunk of the
	// player's level is bought on the dunks page.
	[Fact]
	public void ABoughtTeamsFirstPlayerIsSelectedAndADunkIsBought() {
		Game.Start("{\"FinishedTutorial\":1,\"Currency\":1500,\"CurrentLevel\":3}");
		// The court's Play button goes with the main menu, and the Back key waits for the pan, as the back button does:
		// used while the camera pans to the store, they do nothing.
		Game.WaitFor("3D Menus/Main");
		Game.Tap("3D Menus/Main/Roster Button");
		Game.Key("escape");
		Game.Tap("Court/Right Basket/Play Button");
		EngineHost.Seconds(4);
		Assert.Equal(MenuState.Store, TitleManager.i.state);
		Buy("Playerboard/Teams/Team 2", "Get Team");
		Assert.Equal(500, CurrencyManager.i.Amount);
		Assert.True(CharacterManager.i.TeamUnlocked(1001));
		Assert.Equal(2002, CharacterManager.i.SelectedCharacterID);
		// Info hides the attribute stars; leaving the store brings back the title's music.
		Assert.True(AttributeScreen.i.ShowingAttributes);
		Game.Tap("Playerboard/Teams/Info Button");
		Assert.False(AttributeScreen.i.ShowingAttributes);
		// Big heads waits for level 20 or a purchase.
		Game.Tap("Playerboard/Header/Big Heads");
		Assert.Equal("Not Available", Object.FindObjectOfType<Dialog>().titleText.Text);
		Assert.False(PlayerManager.i.bigHeads);
		Game.Tap("Managers/DialogManager/One Button Dialog(Clone)/Button 1");
		// A locked team is only previewed: leaving puts the selected one back, hidden with the store.
		Game.Tap("Playerboard/Teams/Team 3");
		Game.Tap("Back Button");
		Game.WaitFor("3D Menus/Main");
		Assert.Equal(2002, StoreManager.i.CustomizePlayer.id);
		Assert.False(StoreManager.i.CustomizePlayer.gameObject.activeSelf);
		Assert.Equal(MusicManager.i.musicClip, MusicManager.i.GetComponent<AudioSource>().clip);
		Store(RosterState.Dunks);
		Buy("Playerboard/Dunks/dunkGroupTransform/Slot 3", "Get Dunk", "Playerboard/Unlock Dunk/Unlock Button");
		Assert.Equal(0, CurrencyManager.i.Amount);
		Assert.True(CharacterManager.i.DunkUnlocked(1002));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Shoes are bought on their page and worn at once (shown again after another team's preview), and add to the
	// wearer's play; a dunk above the
	// player's level shows the level it needs and no unlock button.
	[Fact]
	public void ShoesAreBoughtAndWornAndADunkWaitsForItsLevel() {
		Game.Start("{\"FinishedTutorial\":1,\"CurrentLevel\":2}");
		Store(RosterState.Shoes);
		Buy("Playerboard/Shoes/shoesGroupTransform/Slot 2", "Get Shoes");
		Assert.Equal(200, CurrencyManager.i.Amount);
		Assert.Equal(1001, CharacterManager.i.ShoesOnCharacter(StoreManager.i.CustomizePlayer.id).id);
		// After another team is previewed, the shoes page again turns the pair the player wears.
		Game.Tap("Playerboard/Header/PreviousCategory Button");
		Game.Tap("Playerboard/Teams/Team 2");
		Game.Tap("Playerboard/Header/NextCategory Button");
		EngineHost.Seconds(1);
		Assert.NotNull(GameObject.Find("Playerboard/Shoes/shoesGroupTransform/Slot 2").GetComponent<FloatingShoe>().shoesTransform.GetComponent<Spinner>());

		Game.Tap("Playerboard/Header/NextCategory Button");
		EngineHost.Seconds(2);
		Game.Tap("Playerboard/Dunks/dunkGroupTransform/Slot 3");
		Assert.Equal("Level 3", UnlockDunkScreen.i.requiresText.Text);
		Assert.False(Game.Shown("Playerboard/Unlock Dunk/Unlock Button"));
		// The dunks page hid the players; back on the shoes page they taunt again now and then.
		Game.Tap("Playerboard/Header/PreviousCategory Button");
		for (int n = 0; n < 1260 && !StoreManager.i.CustomizePlayer.IsTaunting(); n++) EngineHost.Frames(1);
		Assert.True(StoreManager.i.CustomizePlayer.IsTaunting());

		// In a game the shoes add their dunk ability and speed to the player wearing them.
		Game.Tap("Back Button");
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Player main = PlayerManager.i.MainPlayer;
		Assert.Equal(1001, CharacterManager.i.ShoesOnCharacter(main.id).id);
		Character character = CharacterManager.i.CharacterForID(main.id);
		Assert.Equal(character.agression / 100f + 0.1f, main.dunkAbility, 3);
		Assert.True(main.BaseSpeed > CharacterManager.i.speedRange.Lerp(character.speed / 100f));
	}

	// Billing answers unpaid, so the coin page's pack grants nothing; a payment the store takes
	// (recorded by this test) grants the pack's coins.
	[Fact]
	public void ACoinPackIsGrantedOnlyWhenPaid() {
		Game.Start();
		Store(RosterState.Coins);
		// A one-page category shows no page count.
		Assert.False(Object.FindObjectOfType<Playerboard>().subheaderText.GetComponent<Renderer>().enabled);
		Game.Tap("Playerboard/Coins/Purchase5k");
		Assert.Equal(500, CurrencyManager.i.Amount);
		Assert.False(PackManager.HasBoughtSomething());

		GoogleIAB.RecordPaymentForTest("5k_coins_pack");
		Game.Tap("Playerboard/Coins/Purchase5k");
		Assert.Equal(5500, CurrencyManager.i.Amount);
		Assert.True(PackManager.HasBoughtSomething());
		GoogleIAB.RecordPaymentForTest("20k_coins_pack");
		Game.Tap("Playerboard/Coins/Purchase20k");
		Assert.Equal(25500, CurrencyManager.i.Amount);

		// A purchase opens big heads, on the players the store shows and on those it builds later.
		Game.Tap("Playerboard/Header/Big Heads");
		Assert.Equal(1.6f, Head(StoreManager.i.CustomizePlayer));
		// A press dragged off the button leaves it showing on.
		UIToggleButton bigHeads = GameObject.Find("Playerboard/Header/Big Heads").GetComponent<UIToggleButton>();
		EngineHost.Touch(0, EngineHost.ScreenPointOf(bigHeads.gameObject));
		EngineHost.Frames(2);
		EngineHost.Touch(0, new Vector2(5, 5));
		EngineHost.Frames(2);
		EngineHost.Release(0);
		EngineHost.Frames(2);
		Assert.Same(bigHeads.textureAlt, bigHeads.GetComponent<Renderer>().material.mainTexture);
		Assert.True(PlayerManager.i.bigHeads);
		Game.Tap("Back Button");
		Store(RosterState.Teams);
		Game.Tap("Playerboard/Teams/Team 2");
		Assert.Equal(1.6f, Head(StoreManager.i.CustomizePlayer));
	}

	static float Head(Player p) {
		return p.animator.GetBoneTransform(HumanBodyBones.Head).localScale.x;
	}

	// Scratching a card on the reward screen chooses it; continuing gives its prize.
	[Fact]
	public void AScratchedRewardIsGiven() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
		int coins = CurrencyManager.i.Amount;
		RewardScreen.i.Show();
		EngineHost.Seconds(2);
		// The prize lies under its card.
		Vector3 card = GameObject.Find("GlobalManagers/UI Camera/Reward Screen/Scratch 2").transform.position;
		Vector3 prize = RewardScreen.i.rewardTransforms[1].GetChild(0).position;
		Assert.Equal(card.x, prize.x, 3);
		Assert.Equal(card.y, prize.y, 3);
		ScratchReward reward = RewardScreen.i.rewardTransforms[1].GetComponentInChildren<ScratchReward>();
		int paid = reward.type == ScratchRewardType.Coins ? int.Parse(reward.text.Text, System.Globalization.NumberStyles.AllowThousands) : 0;
		Game.Hold("GlobalManagers/UI Camera/Reward Screen/Scratch 2", 1f);
		EngineHost.Seconds(1);
		Game.Tap("GlobalManagers/UI Camera/Reward Screen/Continue Button");
		EngineHost.Seconds(6);
		// That card's coins, and no other card's.
		Assert.Equal(coins + paid, CurrencyManager.i.Amount);
		bool itemUnlocked = CharacterManager.i.teams.Any(t => t.cost > 0 && CharacterManager.i.TeamUnlocked(t.id))
			|| CharacterManager.i.balls.Any(b => b.cost > 0 && CharacterManager.i.BallUnlocked(b.id))
			|| CharacterManager.i.shoes.Any(s => s.cost > 0 && CharacterManager.i.ShoesUnlocked(s.id))
			|| CharacterManager.i.dunks.Any(d => d.cost > 0 && CharacterManager.i.DunkUnlocked(d.id));
		Assert.True(paid > 0 || itemUnlocked);
		Assert.False(RewardScreen.i.Visible);
	}

	// The attribute stars add the previewed ball's shooting to the player's own: accuracy 60 is three stars,
	// the gold ball's half star in 2pt and 3pt shooting shows blue on the first free star, and dunk, steal and
	// speed stay as they were.
	[Fact]
	public void APreviewedBallAddsItsShootingStars() {
		Game.Start();
		Store(RosterState.Balls);
		string[] before = Stars();
		Assert.Equal("starMaterial starMaterial starMaterial noStarMaterial noStarMaterial", before[0]);
		Game.Tap(Slots + "3");
		string[] after = Stars();
		Assert.Equal("starMaterial starMaterial starMaterial blueHalfStarMat noStarMaterial", after[0]);
		Assert.Equal(after[0], after[1]);
		Assert.Equal(before.Skip(2), after.Skip(2));
	}

	static string[] Stars() {
		return Enumerable.Range(1, 5).Select(a => string.Join(" ", Enumerable.Range(1, 5).Select(s =>
			GameObject.Find("Attributes/Attribute " + a + "/Star " + s).GetComponent<Renderer>().sharedMaterial.name))).ToArray();
	}
}
