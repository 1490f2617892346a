/*
 * Runs the store's preview scene, where a browsed character, its teammate and a display ball are
 * created at a court spot, posed idle and tinted by whether their team is unlocked. ViewCharacter
 * builds both players and then calls ViewShoes and UpdatePlayerColors. ViewBall and
 * SwitchCharacters reuse those players and move the ball onto whichever one is in front. The
 * customizePlayers pair is the shared state, and customizePlayer and customizePlayerTeammate point
 * into it. Character and ball choices reach CharacterManager only when unlocked, and a coins
 * region shows the not-enough-coins dialog and starts pack purchases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : SingletonScript<StoreManager>
{
	/// <summary>
	/// Index 0 holds the browsed character and index 1 its teammate. SwitchCharacters swaps which
	/// slot the two properties point at. Start allocates it, so ViewCharacter must not run before
	/// Start.
	/// </summary>
	private Player[] customizePlayers;
	private Player customizePlayer;
	public Player CustomizePlayer { get { return customizePlayer; } }
	private Player customizePlayerTeammate;
	public Player CustomizePlayerTeammate { get { return customizePlayerTeammate; } }
	/// <summary>
	/// ViewShoes retextures only when the requested ID differs from this value, so it holds the
	/// shoes last applied to whichever player was in front then, not a per-character record.
	/// </summary>
	private int customizeShoes = -1; //By default, the first character wears no shoes, which would make it never refresh shoes
	public int CustomizeShoes { get { return customizeShoes; } }
	private Ball customizeBasketball;
	public Ball CustomizeBasketball { get { return customizeBasketball; } }

	public Material lockMat;
	public Material goldLockMat;

	private void Start()
	{
		customizePlayers = new Player[2];
		// Passing false skips ShowPlayersHelper, so both new players stay inactive until
		// SetCharacterVisibility or a later visible ViewCharacter shows them.
		ViewCharacter (CharacterManager.i.SelectedCharacterID, false);
	}

	/// <summary>
	/// The old ball is destroyed and a fresh one is created, made kinematic, has its Ball script
	/// disabled and gets TitleBall, so it only follows a player and doesn't simulate. The
	/// idle-with-ball pose needs a player to exist.
	/// </summary>
	public void ViewBall(int ballID)
	{
		bool change = true;
		if (change)
		{
			if (customizeBasketball)
				Destroy(customizeBasketball.gameObject);
			customizeBasketball = BallManager.i.InstantiateBall(ballID);
			customizeBasketball.Rigidbody.isKinematic = true;
			customizeBasketball.GetComponent<Ball>().enabled = false;
			customizeBasketball.gameObject.AddComponent<TitleBall>();
			customizeBasketball.gameObject.name += " Customizable Ball";
			if (customizePlayer)
			{
				customizeBasketball.Follow(customizePlayer);
				StartCoroutine(SetPlayerIdle());
				customizeBasketball.GetComponent<TitleBall>().DelayVisibility();
			}
			else
			{
				Debug.Log("customize player is null");
			}
		}
		// A locked ball is still previewed, but the saved selection changes only for an unlocked
		// one.
		if (CharacterManager.i.BallUnlocked(ballID))
			CharacterManager.i.SelectedBallID = ballID;

		AttributeScreen.i.UpdateStars();
	}

	/// <summary>
	/// With the same ID as the current player, change stays false and both players are kept, so
	/// only the shoes, colors and stars refresh. Otherwise the new character takes the old player's
	/// position and facing, which keeps any spin, and the first call falls back to "Customize
	/// Transform".
	/// </summary>
	public void ViewCharacter(int characterID, bool visible = true)
	{
		Vector3 characterPos = Court.current.Location("Customize Transform").position;
		Quaternion characterRot = Court.current.Location("Customize Transform").rotation;
		bool change = true;
		if (customizePlayer != null)
		{
			change = customizePlayer.id != characterID;
			characterPos = customizePlayer.transform.position;
			characterRot = customizePlayer.transform.rotation;
			if (change)
				Destroy(customizePlayer.gameObject);
		}

		//Remove the teammate player -- but *only* if the character has changed
		if (customizePlayerTeammate != null && change) 
			Destroy(customizePlayerTeammate.gameObject);

		if (change) //With some exceptions (ball changing), don't actually replace the player
		{
			if (CharacterManager.i.PlayerUnlocked(characterID))
				CharacterManager.i.SelectedCharacterID = characterID;
			
			customizePlayers[0] = CharacterManager.i.InstantiatePlayer(characterID);
			customizePlayer = customizePlayers[0];
			customizePlayer.gameObject.AddComponent<StorePlayer>();
			customizePlayer.gameObject.SetActive(false); //Do not show the player while shoes are loading

			// SwitchCharacters compares 1000 here with the teammate's 1001 to decide which slot
			// comes to the front next.
			customizePlayer.PlayerNum = 1000;
			customizePlayer.PlayerAgent.enabled = false;
			customizePlayer.gameObject.name += " Customizable Player";
			customizePlayer.gameObject.tag = "Untagged";

			customizePlayer.playerAnimator.SetIdle(0);
			// A random start point between 0 and 0.8 of the idle clip keeps the two players' idles
			// out of step.
			customizePlayer.animator.ForceStateNormalizedTime(Random.Range(0, 0.8f));

			customizePlayer.transform.position = characterPos;
			customizePlayer.transform.rotation = characterRot;


			// The ball is not recreated, only moved onto the new player.
			if (customizeBasketball)
			{
				customizeBasketball.Follow(customizePlayer);
				StartCoroutine(SetPlayerIdle());
			}

			customizePlayer.gameObject.AddComponent<Spinnable>();
		}

		// This runs even when the character is unchanged, and it only ever retextures
		// customizePlayer.
		ViewShoes(CharacterManager.i.ShoesOnCharacter(characterID).id);

		if (change)
		{
			//Teammate
			customizePlayers[1] = CharacterManager.i.InstantiatePlayer(CharacterManager.i.OtherCharForID(characterID));
			customizePlayerTeammate = customizePlayers[1];
			customizePlayerTeammate.gameObject.AddComponent<StorePlayer>();
			customizePlayerTeammate.gameObject.SetActive(false); //Do not show the player while shoes are loading

			customizePlayerTeammate.PlayerNum = 1001;
			customizePlayerTeammate.PlayerAgent.enabled = false;
			customizePlayerTeammate.gameObject.name += " Customizable Teammate";
			customizePlayerTeammate.gameObject.tag = "Untagged";

			customizePlayerTeammate.playerAnimator.SetIdle(0);
			customizePlayerTeammate.animator.ForceStateNormalizedTime(Random.Range(0, 0.8f));

			// The teammate sits 1.2 units along world x and 2 along world z from the main player
			// and always faces 180 degrees of yaw, whatever the main player's rotation.
			customizePlayerTeammate.transform.position = characterPos + new Vector3(1.2f, 0, 2f);
			customizePlayerTeammate.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		UpdatePlayerColors();
		AttributeScreen.i.UpdateStars();

		// The coroutine is started by name, and ShowPlayersHelper activates each player only after
		// its shoes finish loading.
		if (visible)
			StartCoroutine("ShowPlayersHelper");
	}
	/// <summary>
	/// It reads customizePlayer without a null check, and its callers start it only after a player
	/// exists.
	/// </summary>
	IEnumerator SetPlayerIdle()
	{
		customizePlayer.playerAnimator.SetIdle(1);
		customizePlayer.playerAnimator.animator.SetBool("Has Ball", true);
		yield return null; //This takes two frames to work, per bug in Player
		customizePlayer.playerAnimator.SetIdle(1);
		customizePlayer.playerAnimator.animator.SetBool("Has Ball", true);
	}

	/// <summary>
	/// Both players must exist. After ViewCharacter the front has 1000 and the back 1001, so the
	/// first call brings slot 1 forward and the next returns slot 0. The position comes from the
	/// outgoing front player, which overwrites the court lookup.
	/// </summary>
	public void SwitchCharacters()
	{
		Vector3 position = Court.current.Location("Customize Transform").position;
		Quaternion rotation = Court.current.Location("Customize Transform").rotation;

		//Set next character here
		position = customizePlayer.transform.position;
		rotation = customizePlayer.transform.rotation;
		// This applies to the outgoing front player before the swap. The check at the end repeats
		// it for the new front player.
		if (CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id != customizeShoes)
			ViewShoes(CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id);

		if (customizePlayer.PlayerNum < customizePlayerTeammate.PlayerNum) //View the teammate next
		{
			customizePlayer = customizePlayers [1];
			customizePlayerTeammate = customizePlayers [0];
		}
		else //View the lower numbered character next
		{
			customizePlayer = customizePlayers [0];
			customizePlayerTeammate = customizePlayers [1];
		}

		//Set selected character here
		if (CharacterManager.i.PlayerUnlocked(customizePlayer.id))
			CharacterManager.i.SelectedCharacterID = customizePlayer.id;
		
		if (customizeBasketball)
		{
			customizeBasketball.Follow(customizePlayer);
			customizePlayer.playerAnimator.SetIdle(1);
		}

		Destroy(customizePlayer.GetComponent<TitlePlayer>());
		Destroy(customizePlayerTeammate.GetComponent<Spinnable>());

		Destroy(customizePlayer.GetComponent<TitlePlayer>());
		Destroy(customizePlayerTeammate.GetComponent<Spinnable>());
		// Only the front player can be spun.
		customizePlayer.gameObject.AddComponent<Spinnable>();

		customizePlayer.transform.position = position;
		customizePlayer.transform.rotation = rotation;
		customizePlayerTeammate.transform.position = position + new Vector3(1.2f, 0, 2f);
		customizePlayerTeammate.transform.rotation = Quaternion.Euler(0, 180, 0);
		UpdatePlayerColors();
		AttributeScreen.i.UpdateStars();
		if (CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id != customizeShoes)
			ViewShoes(CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id);
		Playerboard.i.UpdateUI();
	}



	/// <summary>
	/// The new shoes are composed onto customizePlayer's current main texture, so customizePlayer
	/// must be set. Calling with the ID already held, for example 3 when customizeShoes is 3, does
	/// no texture work and only refreshes the stars.
	/// </summary>
	public void ViewShoes(int shoesID)
	{
		if (customizeShoes != shoesID)
		{
			CharacterManager.i.SetShoesTexture(customizePlayer, (customizePlayer.mainRenderer.material.mainTexture as Texture2D), shoesID);
			customizeShoes = shoesID;
		}
		AttributeScreen.i.UpdateStars();
	}

	/// <summary>
	/// The front player is shown once its SettingShoes flag clears, and then the same wait is done
	/// for the teammate.
	/// </summary>
	IEnumerator ShowPlayersHelper()
	{
		while (customizePlayer.SettingShoes)
			yield return null;
		customizePlayer.gameObject.SetActive(true);
		while (customizePlayerTeammate.SettingShoes)
			yield return null;
		customizePlayerTeammate.gameObject.SetActive(true);
	}
	public void UpdatePlayerColors()
	{
		// Stopping the fade first keeps a running fade from overwriting the colors set here.
		StopCoroutine("FadeInPlayerColorsHelper");
		Color basePlayerColor = new Color(0.75f, 0.75f ,0.75f, 1f);
		Color baseTeammateColor = new Color(0.42f, 0.42f ,0.42f, 1f);
		Color lockedColor = new Color(0.15f, 0.15f, 0.15f, 1f);
		// The lock state comes from the front player's team, so both players get the 0.75 and 0.42
		// greys when it is owned, and both get 0.15 when it is not.
		bool owned = CharacterManager.i.TeamUnlocked(CharacterManager.i.TeamForCharID(customizePlayer.id).id);
		if (owned)
		{
			customizePlayer.SetColor(basePlayerColor);
			customizePlayerTeammate.SetColor(baseTeammateColor);
		}
		else
		{
			customizePlayer.SetColor(lockedColor);
			customizePlayerTeammate.SetColor(lockedColor);
		}
	}
	/// <summary>
	/// Smoothly transitions the players to their normal colors.
	/// </summary>
	public void FadeInPlayerColors()
	{
		// It is started by name so UpdatePlayerColors can stop it by the same name.
		StartCoroutine("FadeInPlayerColorsHelper");
	}
	/// <summary>
	/// Unless it is stopped, it ends on the unlocked base colors whatever the team's lock state.
	/// </summary>
	IEnumerator FadeInPlayerColorsHelper()
	{
		Color basePlayerColor = new Color(0.75f, 0.75f ,0.75f, 1f);
		Color baseTeammateColor = new Color(0.42f, 0.42f ,0.42f, 1f);
		Color lockedColor = new Color(0.15f, 0.15f, 0.15f, 1f);
		float timer = 0;
		float length = 1.5f;
		// This fades over 1.5 s of scaled time. Halfway, at 0.75 s, the front player is 0.15 + 0.5
		// × 0.6 = 0.45 grey. The loop ends before the ratio reaches exactly 1, so the normal colors
		// of UpdatePlayerColors are set after it.
		while (timer < length)
		{
			Color setColor = Color.Lerp(lockedColor, basePlayerColor, Mathf.Lerp(0, 1, timer / length));
			Color setColorTeammate = Color.Lerp(lockedColor, baseTeammateColor, Mathf.Lerp(0, 1, timer / length));
			customizePlayer.SetColor(setColor);
			customizePlayerTeammate.SetColor(setColorTeammate);
			timer += Time.deltaTime;
			yield return null;
		}
		customizePlayer.SetColor(basePlayerColor);
		customizePlayerTeammate.SetColor(baseTeammateColor);
	}

	/// <summary>
	/// Sets the character and shoes back to the base selected ones. Call it when the store shuts.
	/// </summary>
	public void RevertVisibleItems()
	{
		// ViewCharacter is called with visible left true, so the restored players appear once
		// their shoes load. The shoe check then uses the restored player's ID.
		if (CharacterManager.i.SelectedCharacterID != customizePlayer.id)
			ViewCharacter (CharacterManager.i.SelectedCharacterID);
		if (CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id != customizeShoes)
			ViewShoes(CharacterManager.i.ShoesOnCharacter(customizePlayer.id).id);
	}

	/// <summary>
	/// Sets the character visibility.
	/// </summary>
	/// <param name="v">If set to <c>true</c>, the characters are shown.</param>
	public void SetCharacterVisibility(bool v)
	{
		// Each player is checked separately, so this is safe to call before any player exists.
		if (customizePlayer)
			customizePlayer.gameObject.SetActive(v);
		if (customizePlayerTeammate)
			customizePlayerTeammate.gameObject.SetActive(v);
	}

	public void SetBasketballVisibility(bool v)
	{
		if (customizeBasketball)
			customizeBasketball.gameObject.SetActive(v);
	}

	#region Coins

	/// <summary>
	/// objectKind must match one of the four strings exactly, and any other value plays the slide
	/// effect but opens no dialog. The "characters" text doesn't use cost.
	/// </summary>
	public void ShowNotEnoughCoinsDialog(string objectKind, int cost)
	{
		UIManager.i.showDialogSliding.Play();
		if (objectKind == "characters")
		{
			Dialog d = DialogManager.i.ShowTwoButtonDialog("Not Enough Coins", "Sorry, you don't have enough coins for this team!", "Get Coins", "Okay");
			// The buttons are wired by method name on this GameObject, and ShowCoinsEvent or
			// CloseDialogEvent receives the Dialog.
			d.SetEvent("Button 1", gameObject, "ShowCoinsEvent");
			d.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
		else if (objectKind == "shoes")
		{
			// The "n0" format adds group separators with no decimals, so 20000 shows as "20,000"
			// under a comma-grouping culture.
			Dialog d = DialogManager.i.ShowTwoButtonDialog("Not Enough Coins", "Sorry, you don't have the " + cost.ToString("n0") + " Coins for these shoes!", "Get Coins", "Okay");
			d.SetEvent("Button 1", gameObject, "ShowCoinsEvent");
			d.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
		else if (objectKind == "balls")
		{
			Dialog d = DialogManager.i.ShowTwoButtonDialog("Not Enough Coins", "Sorry, you don't have the " + cost.ToString("n0") + " Coins for this ball!", "Get Coins", "Okay");
			d.SetEvent("Button 1", gameObject, "ShowCoinsEvent");
			d.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
		else if (objectKind == "dunks")
		{
			Dialog d = DialogManager.i.ShowTwoButtonDialog("Not Enough Coins", "Sorry, you don't have the " + cost.ToString("n0") + " Coins for this dunk!", "Get Coins", "Okay");
			d.SetEvent("Button 1", gameObject, "ShowCoinsEvent");
			d.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
	}

	/// <summary>
	/// It closes the current dialog before opening the roster's coins page so the two don't
	/// overlap.
	/// </summary>
	private void ShowCoinsEvent(Dialog dialog)
	{
		UIManager.i.PlaySound(UISound.MainButton);
		dialog.Close();
		ShowBuyCoinsDialog();
	}
	private void CloseDialogEvent(Dialog dialog)
	{
		UIManager.i.PlaySound(UISound.MainButton);
		dialog.Close();
	}
	public void ShowBuyCoinsDialog()
	{
		Playerboard.i.ShowRosterUI(RosterState.Coins);
	}

	/// <summary>
	/// This only asks PackManager to buy one pack by its ID. No coins are added here.
	/// </summary>
	void Purchase5k(UIButton but)
	{
		PackManager.i.PurchasePack("5K_COINS_PACK", 1);
		AnalyticsManager.TrackEvent("Buy 5k Coins");
		UIManager.i.PlaySound(UISound.MainButton);
	}

	void Purchase20k(UIButton but)
	{
		PackManager.i.PurchasePack("20K_COINS_PACK", 1);
		AnalyticsManager.TrackEvent("Buy 20k Coins");
		UIManager.i.PlaySound(UISound.MainButton);
	}

	void Purchase100k(UIButton but)
	{
		PackManager.i.PurchasePack("100K_COINS_PACK", 1);
		AnalyticsManager.TrackEvent("Buy 100k Coins");
		UIManager.i.PlaySound(UISound.MainButton);
	}

	/// <summary>
	/// The button is destroyed right after the purchase starts, so it can't be pressed again.
	/// </summary>
	void Purchase2xCoins(UIButton but)
	{
		PackManager.i.PurchasePack("COIN_DOUBLER", 1);
		Destroy(but.gameObject);
	}

	void PurchaseUnlockAll(UIButton but)
	{
		PackManager.i.PurchasePack("UNLOCK_ALL", 1);
		Destroy(but.gameObject);
	}



	#endregion

	/// <summary>
	/// The Give methods add fixed amounts through BuyCoins, which passes them to
	/// CurrencyManager.Give with no purchase step.
	/// </summary>
	void Give5kCoins()
	{
		BuyCoins (5000);
	}
	void Give20kCoins()
	{
		BuyCoins (20000);
	}
	void Give100kCoins()
	{
		BuyCoins (100000);
	}

	void BuyCoins(int amount)
	{
		CurrencyManager.i.Give (amount);
	}
}
