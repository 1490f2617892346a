/*
 * Store page that lays out dunks nine per page on a fixed set of FloatingItem slots, marks locked
 * ones and lets the player pick one and buy it with coins. Show resets the selection and draws
 * page 1; UpdateUI fills slots from CharacterManager.VisibleDunks and ItemPressed changes the
 * selection, both ending in UpdateButtonsUI, which shows the unlock panel for a locked pick.
 * Buying goes through a two-button dialog whose confirm handler records the unlock and spends the
 * coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class DunkScreen : StoreScreen
{
	public Transform dunkGroupTransform;
	/// <summary>
	/// Filled once in Start from dunkGroupTransform's children in hierarchy order; that order
	/// decides which slot shows which dunk.
	/// </summary>
	private List<FloatingItem> dunkList = new List<FloatingItem>();
	public FloatingItem selectedItem;
	public int selectedDunkID;

	public Transform fireParticlesTransform;

	public Transform dunkLogoTransform;

	public UIButton[] slotButtons;
	public Transform[] slotIconTransforms;

	public CCText dunkName;

	private int visiblePage;

	void Start()
	{
		foreach (Transform t in dunkGroupTransform)
		{
			var floatingItem = t.GetComponent<FloatingItem>();
			if (floatingItem != null)
				dunkList.Add(floatingItem);
		}
	}

	public override void Show()
	{
		base.Show();

		// visiblePage -1 makes UpdateUI(1) rebuild even if page 1 was drawn last time; 1000 is the
		// id selected on entry. With 20 visible dunks, pageCount is ceil(20 / 9) = 3.
		selectedDunkID = 1000;
		visiblePage = -1;
		pageCount = (int)Mathf.Ceil(SingletonScript<CharacterManager>.i.VisibleDunks().Count / 9.0f);

		UpdateUI(1);
		UpdateSelectedDunks();
	}

	void UpdateUI(int currentPage)
	{
		if (currentPage == visiblePage)
			return;

		List<Dunk> dunks = SingletonScript<CharacterManager>.i.VisibleDunks();

		// selectedItem is set again only if the selected dunk is on this page; otherwise
		// UpdateButtonsUI returns early and leaves the unlock panel as it was.
		selectedItem = null;

		// Page 2 starts at dunk index 9; slots past the end of the list are hidden and
		// deactivated.
		int index = (currentPage - 1) * 9;
		foreach (FloatingItem item in dunkList)
		{
			if (index < dunks.Count)
			{
				item.id = dunks[index].id;
				item.gameObject.SetActive(true);
				item.gameObject.GetComponent<UIButton>().Show();
				Utilityx.SetVisibility(item.transform, true);
				item.logoTransform.GetComponent<Renderer>().material = SingletonScript<CharacterManager>.i.DunkForID(item.id).dunkMat;

				if (SingletonScript<CharacterManager>.i.DunkUnlocked(item.id))
					Utilityx.SetColor(item.logoTransform, new Color(0.5f, 0.5f, 0.5f, 1.0f));
				else
					Utilityx.SetColor(item.logoTransform, new Color(0.35f, 0.35f, 0.35f, 1.0f));

				// The plain lock shows once the player's level reaches the dunk's level, otherwise
				// the gold lock; either is visible only while the dunk is locked.
				item.lockTransform.GetComponent<Renderer>().material = LevelingScreen.i.CurrentLevel >= SingletonScript<CharacterManager>.i.DunkForID(item.id).level ? SingletonScript<StoreManager>.i.lockMat : SingletonScript<StoreManager>.i.goldLockMat;
				Utilityx.SetVisibility(item.lockTransform, !SingletonScript<CharacterManager>.i.DunkUnlocked(item.id));

				if (item.id == selectedDunkID)
				{
					selectedItem = item;
					Utilityx.SetColor(selectedItem.logoTransform, Color.white);
					dunkName.Text = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).name;
					// Fire width follows name length: 8 characters or fewer give 21, 16 or more
					// give 32, and 12 gives 26.5.
					fireParticlesTransform.localScale = new Vector3(Mathf.Lerp(21.0f, 32.0f, Mathf.InverseLerp(8.0f, 16.0f, dunkName.Text.Length)), 32.0f, 32.0f);
					dunkLogoTransform.GetComponent<Renderer>().material.mainTexture = selectedItem.logoTransform.GetComponent<Renderer>().material.mainTexture;
				}
			}
			else
			{
				item.gameObject.GetComponent<UIButton>().Hide();
				item.gameObject.SetActive(false);
			}

			index++;
		}

		UpdateButtonsUI();

		visiblePage = currentPage;
	}

	public override void Hide()
	{
		base.Hide();
		UnlockScreen.i.Hide();
		UnlockDunkScreen.i.Hide();
	}

	void UpdateSelectedDunks()
	{
	}

	void ItemPressed(UIButton button)
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SingletonScript<UIManager>.i.storeSelectDunk.Play();
		
		foreach (FloatingItem item in dunkList)
		{
			// Unlocked logos get 0.7 grey here against 0.5 in UpdateUI; locked ones get 0.35 in
			// both.
			if (SingletonScript<CharacterManager>.i.DunkUnlocked(item.id))
				Utilityx.SetColor(item.logoTransform, new Color(0.7f, 0.7f, 0.7f, 1.0f));
			else
				Utilityx.SetColor(item.logoTransform, new Color(0.35f, 0.35f, 0.35f, 1.0f));
		}

		// The pressed button must carry a FloatingItem on the same object.
		selectedItem = button.GetComponent<FloatingItem>();
		selectedDunkID = selectedItem.id;
		Utilityx.SetColor(selectedItem.logoTransform, Color.white);

		dunkName.Text = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).name;
		fireParticlesTransform.localScale = new Vector3(Mathf.Lerp(21.0f, 32.0f, Mathf.InverseLerp(8.0f, 16.0f, dunkName.Text.Length)), 32.0f, 32.0f);
		dunkLogoTransform.GetComponent<Renderer>().material.mainTexture = selectedItem.logoTransform.GetComponent<Renderer>().material.mainTexture;

		UpdateButtonsUI();
	}

	void UpdateButtonsUI()
	{
		if (selectedItem == null)
			return;

		if (SingletonScript<CharacterManager>.i.DunkUnlocked(selectedItem.id))
			UnlockDunkScreen.i.Hide();
		else
			UnlockDunkScreen.i.Show(SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost, SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).level);
	}

	void BuyPressed(UIButton button)
	{
		int cost = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost;

		if (cost <= SingletonScript<CurrencyManager>.i.Amount)
		{
			Dialog dialog = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Get Dunk", "Would you like to unlock this dunk for " + cost.ToString("n0") + " coins?", "Unlock Dunk", "No Thanks");
			SingletonScript<UIManager>.i.showDialogSliding.Play();

			// Handlers are given by method name, so BuyDialogEvent and CloseDialogEvent must keep
			// these names.
			dialog.SetEvent("Button 1", gameObject, "BuyDialogEvent");
			dialog.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
		}
		else
			SingletonScript<StoreManager>.i.ShowNotEnoughCoinsDialog("dunks", cost);
	}

	void BuyDialogEvent(Dialog dialog)
	{
		// Cost is read again from the current selection; the slot is shown unlocked, the unlock
		// recorded, then the coins spent.
		int cost = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost;

		dialog.Close();

		selectedItem.Unlock();
		SingletonScript<CharacterManager>.i.UnlockDunk(selectedItem.id);
		SingletonScript<CurrencyManager>.i.Spend(cost);

		var data = new Dictionary<string, string>();
		// The object is logged as Dunk plus the id, e.g. Dunk1003.
		data["Object"] = "Dunk" + selectedItem.id.ToString();
		AnalyticsManager.TrackEvent("Buy Dunk", data);

		UnlockScreen.i.Hide();
		UnlockDunkScreen.i.Hide();

		UpdateSelectedDunks();
		UpdateButtonsUI();

		SingletonScript<UIManager>.i.buyCrumb.Play();
	}

	void CloseDialogEvent(Dialog d)
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		d.Close();
	}
}
