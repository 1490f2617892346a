// Stand-in for the Supersonic ad SDK: no interstitial or rewarded video is ready unless a test's own call makes one
// ready; the events fire as the SDK's would for what the code asks.
using System;
using UnityEngine;

public class SupersonicError
{
	readonly string description;
	public SupersonicError(string description) { this.description = description; }
	public string getDescription() { return description; }
}

public class SupersonicPlacement { }

// The component the SDK's events come through.
public class SupersonicEvents : MonoBehaviour
{
	public static event Action onInterstitialInitSuccessEvent;
	public static event Action<SupersonicError> onInterstitialInitFailedEvent;
	public static event Action onInterstitialOpenEvent;
	public static event Action onInterstitialCloseEvent;
	public static event Action<SupersonicError> onInterstitialLoadFailedEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;

	internal static void Fire(Action a) { if (a != null) Engine.Post(a); }
	internal static void InterstitialInit() { Fire(onInterstitialInitSuccessEvent); }
	internal static void InterstitialLoadFailed(SupersonicError e) { Fire(() => { if (onInterstitialLoadFailedEvent != null) onInterstitialLoadFailedEvent(e); }); }
	internal static void InterstitialShown() { Fire(onInterstitialOpenEvent); Fire(onInterstitialCloseEvent); }
	internal static void VideoShown(SupersonicPlacement p) {
		Fire(onRewardedVideoAdOpenedEvent);
		Fire(() => { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(p); });
		Fire(onRewardedVideoAdClosedEvent);
	}
}

public class Supersonic
{
	static readonly Supersonic agent = new Supersonic();
	public static Supersonic Agent { get { return agent; } }

	bool interstitialReady, videoReady;

	// For tests only: the network has an ad to show.
	public static void MakeReadyForTest(bool interstitial, bool video) { agent.interstitialReady |= interstitial; agent.videoReady |= video; }

	internal static void Reset() { agent.interstitialReady = agent.videoReady = false; }
	public void start() { }
	/// <summary>
	/// Returns the device's unique id, not the advertising id the SDK returns.
	/// </summary>
	public string getAdvertiserId() { return SystemInfo.deviceUniqueIdentifier; }
	public void initInterstitial(string appKey, string userId) { SupersonicEvents.InterstitialInit(); }
	/// <summary>
	/// Does nothing: no rewarded-video init event fires, neither success nor failure.
	/// </summary>
	public void initRewardedVideo(string appKey, string userId) { }
	public bool isInterstitialReady() { return interstitialReady; }
	public void loadInterstitial() { if (!interstitialReady) SupersonicEvents.InterstitialLoadFailed(new SupersonicError("No ads to show")); }
	public void showInterstitial() {
		if (!interstitialReady) return;
		interstitialReady = false;
		// Open and close fire back to back on the main loop, with no ad on screen.
		SupersonicEvents.InterstitialShown();
	}
	public void showRewardedVideo(string placement) {
		if (!videoReady) return;
		videoReady = false;
		SupersonicEvents.VideoShown(new SupersonicPlacement());
	}
	public void onPause() { }
	public void onResume() { }
}
