/*
 * Level-progress screen that reads the level and the bar's fill fraction from saved prefs. Show
 * plays a sequence that slides the panel in, animates the bar by the given amount, levels up when
 * the bar wraps, and then waits for Continue. Progress is saved as a whole percent. The level is
 * capped at levelCap only when loaded and is saved at each level up. After a level up, the reward
 * screen runs before Show's coroutine finishes.
 */
using UnityEngine;
using System.Collections;

public class LevelingScreen : SingletonScript<LevelingScreen>
{
	public UIButton continueButton;
	
	public CCText headerText;
	public CCText levelText;
	
	public Transform progressBarTransform;
	
	public GameObject headerBar;
	public GameObject headerBarBlurred;
	
	public AudioCrumb challengeCompleted;
	
	public ParticleSystem[] completedParticles;
	
	public bool forceLevel20;
	
	private int levelCap = 20;
	
	private bool visible;
	private float currentSize;
	
	private bool didLevelUp;
	
	private int currentLevel;
	
	private bool continuePressed;
	
	private Rangef headerBarRange = new Rangef(0.49f, 0.00f);
	
	public int LevelCap { get { return levelCap; } }
	
	public int CurrentLevel { get { return currentLevel; } }
	
	void Awake()
	{	
		currentLevel = PlayerPrefsx.GetInt("CurrentLevel", 1);
		currentSize = PlayerPrefsx.GetInt("LevelProgress", 0)/100.0f;

		if (currentLevel > levelCap)
			currentLevel = levelCap;
	}
	
	void Start()
	{
		Hide();
	}
	
	public void Hide()
	{
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
	
	/// <summary>
	/// Returns the coroutine so callers can yield until Continue is pressed and any reward screen
	/// closes.
	/// </summary>
	public Coroutine Show(float levelAmount)
	{
		SetVisibleBarSize(currentSize);
		return StartCoroutine(ShowHelper(levelAmount));
	}
	
	IEnumerator ShowHelper(float levelAmount)
	{
		levelAmount = Mathf.Clamp01(levelAmount);
		
		levelText.Text = "LEVEL "+currentLevel;
		
		yield return new WaitForSeconds(0.4f);
		
		SingletonScript<UIManager>.i.showDialog.Play();
		
		didLevelUp = false;
		
		visible = true;
		Utilityx.SetVisibility(transform, true);
		
		SlideIn.SlideInTransform(transform, 0.28f, Vector3.up*0.1f);
	
		continueButton.Hide();
		
		yield return new WaitForSeconds(0.8f);
		
		yield return Fill(levelAmount, 0.4f);
	
		yield return new WaitForSeconds(0.4f);
		
		continuePressed = false;
		continueButton.Show();

		// Progress is saved as a percent with truncation, so 0.456 is stored as 45.
		PlayerPrefsx.SetInt("LevelProgress", (int)(currentSize*100.0f));
		
		// ContinuePressed sets the flag this loop waits on.
		while (!continuePressed)
			yield return null;
	
		Hide();
		
		if (didLevelUp)
		{
			CoinUI.i.Show();
			yield return SingletonScript<RewardScreen>.i.Show();
			CoinUI.i.Hide();
		}
	}
	
	void ContinuePressed()
	{
		continuePressed = true;
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		continueButton.Hide();
	}
	
	void SetVisibleBarSize(float alpha)
	{
		// The bar is drawn by offsetting the alpha texture, with headerBarRange mapping the fill
		// fraction to an offset between 0.49 and 0.00.
		headerBar.GetComponent<Renderer>().material.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0));
		headerBarBlurred.GetComponent<Renderer>().material.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0));
	}
	
	Coroutine Fill(float amount, float length)
	{
		float newSize = currentSize+amount;
			
		GetComponent<AudioSource>().Stop();
		return StartCoroutine(Animate(newSize));
	}
	
	IEnumerator Animate(float newSize)
	{
		float delta = newSize-currentSize;
		
		GetComponent<AudioSource>().Play();
		
		// animate fill
		float progress = 0;
		// The fill rises at 0.1 per second. Starting from 0.9 with an amount of 0.3, it runs 3
		// seconds, wraps to about -0.02 on reaching 0.98, and ends near 0.2. Pitch follows the
		// fill, from 0.5 when empty toward 1.0 when full.
		while (progress < delta)
		{
			progress += Time.deltaTime*0.1f;
			currentSize += Time.deltaTime*0.1f;
			
			if (currentSize >= 0.98f)
			{
				didLevelUp = true;
				StartCoroutine(LevelUpHelper());
				currentSize -= 1;
			}
			
			GetComponent<AudioSource>().pitch = 0.5f+currentSize/2;
			
			SetVisibleBarSize(currentSize);
			
			yield return null;
		}
		
		GetComponent<AudioSource>().Stop();
	}
	
	IEnumerator LevelUpHelper()
	{	
		foreach (ParticleSystem par in completedParticles)
		{
			par.Play();
		}
		
		headerText.Text = "LEVEL COMPLETE!";
		BerpIn.BerpInTransform(headerText.transform, 0.4f, 1.2f);		
		challengeCompleted.Play();
		
		SingletonScript<MusicManager>.i.PlayIntense();
		yield return new WaitForSeconds(0.2f);
		
		levelText.Text = "LEVEL "+(currentLevel+1);		
		BerpIn.BerpInTransform(levelText.transform, 0.4f, 1.2f);		
		
		// The new level is saved here, while the fill itself is saved later in ShowHelper.
		currentLevel++;
		PlayerPrefsx.SetInt("CurrentLevel", currentLevel);
        
        System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters["Level"] = "Level" + currentLevel.ToString();
        parameters["Coins"] = "Coins" + SingletonScript<CurrencyManager>.i.Amount.ToString();
        
        AnalyticsManager.TrackEvent("Level Up", parameters);
	}
}
