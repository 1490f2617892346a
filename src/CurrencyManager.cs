/*
 * Keeps the coin balance and the double-coins flag in PlayerPrefsx. Both are loaded in Awake and
 * written on every Give, Spend and SetDoubleCoins. Update moves a displayed count toward the real
 * balance and plays the coin-counting sound while it moves. Both the counting and the sound stop
 * while ShouldUpdateDisplay is false.
 */
using UnityEngine;

public class CurrencyManager : SingletonScript<CurrencyManager>
{
	public int defaultAmount = 500;
	
	int amount;
	bool doubleCoins;
	bool shouldUpdateDisplay = true;
	
	public int Amount { get { return amount; } }
	public float secondsSinceLastUpdate = 10;
	float visibleAmount;
	public int VisibleAmount {
		get { return (int)visibleAmount; }
	}
	
	public bool ShouldUpdateDisplay { get { return shouldUpdateDisplay; } set { shouldUpdateDisplay = value; } }
	public bool DoubleCoins { get { return doubleCoins; } }
	
	void Awake()
	{
		amount  = PlayerPrefsx.GetInt("Currency", defaultAmount);
		doubleCoins = PlayerPrefsx.GetInt("DoubleCoins", 0) == 1;
		visibleAmount = amount;
	}
	
	void Update()
	{
		if(!shouldUpdateDisplay)
		{
			if(UIManager.i.countCoinsSource.isPlaying) { UIManager.i.countCoinsSource.Stop(); }
			return;
		}
		
		if(visibleAmount != amount)
		{
			// Counting speed grows with the gap: 200 per second, 1200 above 500, and 12000 above
			// 5000. For example, a gap of 800 at 60 frames a second closes by 20 per frame.
			float rate = 200;
			if      (Mathf.Abs((int)visibleAmount-amount) > 5000) { rate = 12000; }
			else if (Mathf.Abs((int)visibleAmount-amount) >  500) { rate =  1200; }
			visibleAmount = Mathf.MoveTowards(visibleAmount, amount, Time.deltaTime*rate);
			if(!UIManager.i.countCoinsSource.isPlaying) { UIManager.i.countCoinsSource.Play(); }
			
			secondsSinceLastUpdate = 0;
			
		} else
		{
			if(UIManager.i.countCoinsSource.isPlaying) { UIManager.i.countCoinsSource.Stop(); }
			secondsSinceLastUpdate += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// True within 0.2 seconds of the display last moving. The starting value of 10 keeps it false
	/// until counting begins.
	/// </summary>
	public bool CoinsAreUpdating()
	{
		return secondsSinceLastUpdate < 0.2f;
	}
	
	public void Give(int a)
	{
		amount += a;
		PlayerPrefsx.SetInt("Currency", amount);
		
		UIManager.i.storeBuyCoins.Play();
	}
	
	public void Spend(int a)
	{
		amount -= a;
		PlayerPrefsx.SetInt("Currency", amount);
	}
	
	public void SetDoubleCoins()
	{
		doubleCoins = true;
		PlayerPrefsx.SetInt("DoubleCoins", 1);
		
		UIManager.i.storeBuyCoins.Play();
	}
}
