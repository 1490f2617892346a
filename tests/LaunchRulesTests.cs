using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LaunchRulesTests
{
	// GlobalManagers keeps itself and its spawned managers across scene loads, and going to the background
	// records today's launch date, which Utilityx reads back; a kept date is today's only when it is today.
	[Fact]
	public void BackgroundingRecordsTheLaunchThatUtilityxReads() {
		EngineHost.Reset();
		GameObject managerPrefab = EngineHost.Prefab(() => new GameObject("AudioManager"));
		EngineHost.RegisterScene("Logo", () => new GameObject("GlobalManagers").AddComponent<GlobalManagers>().general = new[] { managerPrefab });
		EngineHost.RegisterScene("Hangar", () => new GameObject("Hangar"));
		EngineHost.LoadScene("Logo");
		Application.LoadLevel("Hangar");
		EngineHost.Frames(2);

		Assert.NotNull(GameObject.Find("GlobalManagers/AudioManager"));
		Assert.True(Utilityx.FirstLaunch());
		Assert.True(Utilityx.FirstLaunchOfTheDay());
		// The sum of today's year, month and day, which other days also add up to, is not today.
		System.DateTime today = System.DateTime.Today;
		PlayerPrefs.SetInt("LastLaunchDate", today.Year + today.Month + today.Day);
		Assert.True(Utilityx.FirstLaunchOfTheDay());

		PlayerPrefs.SetInt("FinishedTutorial", 1);
		EngineHost.ApplicationPause(true);

		Assert.False(Utilityx.FirstLaunch());
		Assert.False(Utilityx.FirstLaunchOfTheDay());
	}
}
