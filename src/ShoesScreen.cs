using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShoesScreen : StoreScreen {
	
	public Transform shoesGroupTransform;
	public FloatingShoe selectedShoes;
	List<FloatingShoe> shoesList = new List<FloatingShoe>();
	public UIScreen buyFooterScreen;
	public UIButton defaultScreen;
    /// <summary>
    /// Base position. Show adds an aspect-dependent offset to it each time.
    /// </summary>
    Vector3 startPos;
	
	private int visiblePage = -1;
    
    private float timeOfLastPlay; //a short time ago when we played the idle animation the last time on the skate board
	
	/// <summary>
	/// Collects the floating shoes and sorts them by name.
	/// </summary>
	void Start() {
        
        startPos = transform.position;
		
		foreach (Transform t in shoesGroupTransform) {
			shoesList.Add(t.GetComponent<FloatingShoe>());
		}
		
		// Slots are ordered by GameObject name, so slot N receives the Nth visible shoe of the
		// page.
		shoesList.Sort((FloatingShoe a, FloatingShoe b) => {
            return a.name.CompareTo(b.name);
        });
    }
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show() {
		base.Show();

        // InverseLerp clamps, so the offset runs from -1 at aspect 1 or narrower to +1 at aspect 2
        // or wider. For example, aspect 1.5 gives 0.
        Vector3 positionOffset = new Vector3(Mathf.Lerp(-1f, 1f, Mathf.InverseLerp(1f, 2f, Camera.main.aspect)), 0f, 0f);
        transform.position = startPos + positionOffset;
		
		visiblePage = -1;
		
		// Nine shoes per page, rounded up. For example, 10 visible shoes give 2 pages.
		pageCount = (int)Mathf.Ceil(SingletonScript<CharacterManager>.i.VisibleShoes().Count/9.0f);
						
		UpdateUI (1);
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide() {
		base.Hide();
		
		//Hide the buttons
		defaultScreen.Hide();
		
		//Hide unlock screen
		UnlockScreen.i.Hide();
	}
	
	/// <summary>
	/// Ability to change the UI from other classes.
	/// </summary>
	public void UpdateUI(int currentPage) {
		
		List<Shoes> visibleShoes = SingletonScript<CharacterManager>.i.VisibleShoes();
		
		int customizeShoes = SingletonScript<StoreManager>.i.CustomizeShoes;
		
		selectedShoes = null;
		
		//Stop Currently selected shoes from spinning
		foreach (FloatingShoe fs in shoesList) {
			fs.DisableSpinning();
		}
		
		//Loop through and setup our preview list
		int index = (currentPage-1)*9;

		foreach (FloatingShoe fs in shoesList) {
			if (index < visibleShoes.Count) {
				
				Texture2D tex = Resources.Load("Shoes/"+visibleShoes[index].id, typeof(Texture2D)) as Texture2D;
				
				fs.gameObject.SetActive(true);
				fs.gameObject.GetComponent<UIButton>().Show();
				fs.shoeNum = visibleShoes[index].id;
				fs.SetShoeTexture(tex);
				
				//Start spinning this shoes
				if (fs.shoeNum == customizeShoes) {				
					selectedShoes = fs;
					selectedShoes.EnableSpinning();
				}
				
				//set proper unlock level
				fs.lockTransform.GetComponent<Renderer>().material = (SingletonScript<LevelingScreen>.i.CurrentLevel >= SingletonScript<CharacterManager>.i.ShoesForID(visibleShoes[index].id).level) ? SingletonScript<StoreManager>.i.lockMat : SingletonScript<StoreManager>.i.goldLockMat;
				
				//Show if locked
				Utilityx.SetVisibility(fs.lockTransform, !SingletonScript<CharacterManager>.i.ShoesUnlocked(visibleShoes[index].id) );
			}
			else {
				// Slots past the last shoe are deactivated, so a short final page shows no empty
				// shoes.
				fs.gameObject.SetActive(false);
			}
			index++;
		}
		
		UpdateButtonsUI();
		
		visiblePage = currentPage;
	}
	
	private void UpdateButtonsUI() {
		
		// With no selected shoe on this page, the unlock and default screens keep their previous
		// state.
		if (selectedShoes == null) return;
		
		if (!SingletonScript<CharacterManager>.i.ShoesUnlocked(selectedShoes.shoeNum) ) {
			UnlockScreen.i.Show(SingletonScript<CharacterManager>.i.ShoesForID(selectedShoes.shoeNum).cost, SingletonScript<CharacterManager>.i.ShoesForID(selectedShoes.shoeNum).level);
			defaultScreen.Hide();
		}
		else {
			UnlockScreen.i.Hide();
			defaultScreen.Show();
		}
	}
	
	/// <summary>
	/// Raises the item pressed event.
	/// </summary>
	private void ItemPressed(UIButton button) {
		UIManager.i.PlaySound(UISound.MainButton);
		UIManager.i.storeSelectShoe.Play();
		
		//Stop Currently selected shoes from spinning
		foreach (FloatingShoe fs in shoesList) {
			fs.DisableSpinning();
		}
		selectedShoes = button.GetComponent<FloatingShoe>();
		selectedShoes.EnableSpinning();
		
		UpdateButtonsUI();
		
        // Only unlocked shoes are worn right away. Locked ones just show the unlock screen.
        if (SingletonScript<CharacterManager>.i.ShoesUnlocked(selectedShoes.shoeNum)) {
            SingletonScript<CharacterManager>.i.SetCharacterShoes(SingletonScript<StoreManager>.i.CustomizePlayer.id, selectedShoes.shoeNum);
            StartCoroutine(AnimateShoeIdle());
        }
		
		SingletonScript<StoreManager>.i.ViewShoes(selectedShoes.shoeNum);
	}
    
    /// <summary>
    /// Play the shoe idle animation on the skateboard
    /// </summary>
    private IEnumerator AnimateShoeIdle()
    {
        // Remembered so the wait below can tell if the selection changes.
        int selectedShoesID = selectedShoes == null ? -1 : selectedShoes.shoeNum;
        
        //If we recently played the animation don't play it again.
        if (Time.realtimeSinceStartup - timeOfLastPlay < 5f) {
            yield break;
        }
        
        //Wait for two seconds unless you switch selectedShoes
        float timer = 0f;
        while (timer < 2f)
        {
            // Cancels if the screen is hidden or another shoe is picked during the 2 second wait.
            if (!visible || selectedShoes == null || selectedShoesID != selectedShoes.shoeNum)
            {
                yield break;
            }
            
            timer += Time.deltaTime;
            
            yield return null;
        }
        
        SingletonScript<StoreManager>.i.CustomizePlayer.playerAnimator.SetIdle(201);
        
        timeOfLastPlay = Time.realtimeSinceStartup;
    }
    
	
	/// <summary>
	/// Raises the buy pressed event.
	/// </summary>
	private void BuyPressed(UIButton button) {
		int unlockCost = SingletonScript<CharacterManager>.i.ShoesForID(selectedShoes.shoeNum).cost;
		// The price dialog opens only if the player can afford it. Otherwise the not-enough dialog
		// is shown.
		if (unlockCost <= CurrencyManager.i.Amount) {
			Dialog dialog = DialogManager.i.ShowTwoButtonDialog("Get Shoes", "Would you like to unlock these shoes for "+unlockCost.ToString("n0")+" coins?", "Unlock Shoes", "No Thanks");

            SingletonScript<UIManager>.i.showDialogSliding.Play();
			
			// Routes the dialog buttons to methods by name, so renaming BuyDialogEvent or
			// CloseDialogEvent breaks the buttons.
			dialog.SetEvent("Button 1", gameObject, "BuyDialogEvent");
			dialog.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
		else {
			SingletonScript<StoreManager>.i.ShowNotEnoughCoinsDialog("shoes", unlockCost);
		}
	}
	
	/// <summary>
	/// EVENT: buy dialog - buy pressed
	/// </summary>
	private void BuyDialogEvent(Dialog dialog) {
		
		UIManager.i.PlaySound(UISound.AltButton);
		
		dialog.Close();
		
		// The cost is read from CharacterManager and spent after the unlock.
		int cost = SingletonScript<CharacterManager>.i.ShoesForID(selectedShoes.shoeNum).cost;
		
		selectedShoes.Unlock();

		SingletonScript<CharacterManager>.i.UnlockShoes(selectedShoes.shoeNum);
		
		CurrencyManager.i.Spend(cost);

		//track item purchase
		Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["Object"] = "Shoes"+selectedShoes.shoeNum.ToString();
		AnalyticsManager.TrackEvent("Buy Shoes", analyticsDict);
		
		//Immediately put the shoes on
		SingletonScript<CharacterManager>.i.SetCharacterShoes(SingletonScript<StoreManager>.i.CustomizePlayer.id, selectedShoes.shoeNum);
		SingletonScript<StoreManager>.i.CustomizePlayer.playerAnimator.SetIdle(201);

		UnlockScreen.i.Hide();
		defaultScreen.Show();
		
		UIManager.i.buyCrumb.Play();

	}

	/// <summary>
	/// EVENT: close button pressed on a fullscreen dialog
	/// </summary>
	private void CloseDialogEvent(Dialog d) {
		UIManager.i.PlaySound(UISound.MainButton);
		
		d.Close();
	}
	
	/// <summary>
	/// Event: Default has been pressed.
	/// </summary>
	private void DefaultPressed(UIButton button) {
	}
}
