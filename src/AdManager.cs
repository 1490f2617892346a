/*
 * Subscribes to Supersonic callbacks only while enabled, and tracks whether an interstitial or a
 * rewarded video is on screen. Start initializes both ad types. A successful interstitial init
 * preloads one only for players who have bought nothing, for jailbroken devices, or when forced,
 * and each closed interstitial triggers a new load. A rewarded payout runs the callback stored by
 * ShowRewardedVideo and resets the game counter that ShouldShowRewardedVideoAd checks against the
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Drives Supersonic interstitial and rewarded video ads, mutes all audio while either is open, and
/// reports ad events to AnalyticsManager.
/// </summary>
public class AdManager : SingletonScript<AdManager> {

    public delegate void FinishedVideoPlaybackDelegate();
	
	/// <summary>
	/// Awake sets this back to false, so a value set in the inspector is overwritten at startup.
	/// </summary>
	public bool debugForceShow = false;
	
	bool showingAd = false;
	
	bool showingRewardedVideoAd = false;
	/// <summary>
	/// Counts new games since the last rewarded payout. It goes up in newGameEvent and is reset to
	/// 0 in RewardedVideoAdRewardedEvent.
	/// </summary>
	int playsSinceIncentivizedVideoShow = 0;
	/// <summary>
	/// Set when a reward is granted, in seconds since the level loaded.
	/// </summary>
	float lastVideoShowTime = 0;
	
	/// <summary>
	/// Holds the callback passed to ShowRewardedVideo until the reward event fires. Each new show
	/// call replaces it.
	/// </summary>
	FinishedVideoPlaybackDelegate finishedVideoPlaybackDelegate;
	
	string supersonicIOSAppKey = "YOUR_SUPERSONIC_IOS_APP_KEY";
	string supersonicAndroidAppKey = "YOUR_SUPERSONIC_ANDROID_APP_KEY";
	
	// don't show an incentivized video unless at least this many games
	// have been completed since the last showing
	int incentivizedVideoDelay = 5;
	
	public bool ShowingInterstitial()
	{
		return showingAd;
	}
	
	public bool ShowingVideo()
	{
		return showingRewardedVideoAd;
	}
	
	/// <summary>
	/// These static events keep references to this object, so every handler added here is removed
	/// in OnDisable.
	/// </summary>
	void OnEnable()
	{
		SupersonicEvents.onInterstitialInitSuccessEvent += InterstitialInitSuccessEvent;
		SupersonicEvents.onInterstitialInitFailedEvent += InterstitialInitFailedEvent;
		SupersonicEvents.onInterstitialOpenEvent += InterstitialAdOpenedEvent;
		SupersonicEvents.onInterstitialCloseEvent += InterstitialAdClosedEvent;
		SupersonicEvents.onInterstitialLoadFailedEvent += InterstitialLoadFailedEvent;
		
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		
		GameManager.newGameEvent += newGameEvent;
	}
	
	void OnDisable()
	{
		SupersonicEvents.onInterstitialInitSuccessEvent -= InterstitialInitSuccessEvent;
		SupersonicEvents.onInterstitialInitFailedEvent -= InterstitialInitFailedEvent;
		SupersonicEvents.onInterstitialOpenEvent -= InterstitialAdOpenedEvent;
		SupersonicEvents.onInterstitialCloseEvent -= InterstitialAdClosedEvent;
		SupersonicEvents.onInterstitialLoadFailedEvent -= InterstitialLoadFailedEvent;
		
		SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		
		GameManager.newGameEvent -= newGameEvent;
	}
	
	void Awake () 
	{	
		debugForceShow = false;
		// if the supersonic events thing isn't here, log an error
		if(GetComponent<SupersonicEvents>() == null)
		{
			Debug.LogError("No SupersonicEvents found on AdManager!");
		}

	}
	
	void Start()
	{
		// The agent is started before both init calls, and both ad types use the same key and
		// advertiser id.
		Supersonic.Agent.start();
		Supersonic.Agent.initInterstitial(supersonicAndroidAppKey, Supersonic.Agent.getAdvertiserId());
		Supersonic.Agent.initRewardedVideo(supersonicAndroidAppKey, Supersonic.Agent.getAdvertiserId());
	}
	
	void newGameEvent(GameType gt)
	{
		playsSinceIncentivizedVideoShow++;
	}
	
	void InterstitialInitSuccessEvent()
	{
		// Preloading happens only for non-buyers, jailbroken devices or a forced debug show; other
		// players get no interstitial loaded at init.
		if(!PackManager.HasBoughtSomething() || DeviceManager.i.IsJailbroken() || debugForceShow)
		{
			CacheInterstitial();
		}
	}
	
	void InterstitialInitFailedEvent(SupersonicError err)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Description"] = err.getDescription();
		parameters["Kind"] = "Interstitial";
		AnalyticsManager.TrackEvent("Init Ad Failed", parameters);
	}
	
	void RewardedVideoInitFailEvent(SupersonicError err)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Description"] = err.getDescription();
		parameters["Kind"] = "Rewarded";
		AnalyticsManager.TrackEvent("Init Ad Failed", parameters);
	}
	
	public void CacheInterstitial()
	{
		// Skips the load when an interstitial is already ready, so repeated calls do not request a
		// second one.
		if(Supersonic.Agent.isInterstitialReady())
		{
			return;
		}
		Supersonic.Agent.loadInterstitial();
	}
	
	void InterstitialLoadFailedEvent(SupersonicError err)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Description"] = err.getDescription();
		AnalyticsManager.TrackEvent("Show Ad Failed", parameters);
	}

    public void ShowInterstitial(string placement)
	{
		Supersonic.Agent.showInterstitial();
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Placement"] = placement;
		// The show request is tracked with its placement whatever the outcome; load failures are
		// reported separately as "Show Ad Failed".
		AnalyticsManager.TrackEvent("Show Ad", parameters);
	}

    public void CacheRewardedVideo()
	{
		
	}
    public void ShowRewardedVideo(FinishedVideoPlaybackDelegate callbackFunction, string placement = "DefaultRewardedVideo")
	{
		// Stored before showing so that RewardedVideoAdRewardedEvent can run it when the reward
		// arrives.
		finishedVideoPlaybackDelegate = callbackFunction;
		Supersonic.Agent.showRewardedVideo(placement);
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Placement"] = placement;
		AnalyticsManager.TrackEvent("Show Rewarded Video", parameters);
	}
	
	void InterstitialAdOpenedEvent()
	{
		showingAd = true;
		// Audio is muted while the ad is open; closing sets volume to 1 rather than to whatever it
		// was before.
		AudioListener.volume = 0;
	}
	
	void InterstitialAdClosedEvent()
	{
		showingAd = false;
		AudioListener.volume = 1;
		
		// cache a new interstitial
		CacheInterstitial();
	}
	
	void RewardedVideoAdOpenedEvent()
	{
		Debug.Log("vid started");
		
		showingRewardedVideoAd = true;
		AudioListener.volume = 0;
	}
	
	void RewardedVideoAdClosedEvent()
	{
		Debug.Log("vid ended");
		
		showingRewardedVideoAd = false;
		AudioListener.volume = 1;
	}
	
	void RewardedVideoAdRewardedEvent(SupersonicPlacement ssp)
	{
		// cache a new video
		CacheRewardedVideo();
	
		// After this reset, ShouldShowRewardedVideoAd returns false until incentivizedVideoDelay
		// more games have started.
		playsSinceIncentivizedVideoShow = 0;
	
		// The callback may be null, for example when a reward arrives before any ShowRewardedVideo
		// call.
		if(finishedVideoPlaybackDelegate != null)
		{
			finishedVideoPlaybackDelegate();
		}
		
		lastVideoShowTime = Time.timeSinceLevelLoad;
	}
	
	public void SelectAdNetwork()
	{
		
	}
	
	public bool ShouldShowRewardedVideoAd()
	{
		// With a delay of 5, this is false after 4 new games and true from the 5th on; a delay of
		// 0 makes it always true.
		return incentivizedVideoDelay == 0 || playsSinceIncentivizedVideoShow >= incentivizedVideoDelay;
	}
	
    private void OnApplicationPause(bool isPaused) 
    {
        // Passes application pause and resume on to the ad SDK.
        if (isPaused) 
        {
            Supersonic.Agent.onPause();
        } else 
        {
            Supersonic.Agent.onResume();
        }
    }


}
