using UnityEngine;
using System;

/// <summary>
/// A local notification that brings a reward: scheduled for a day after a game ends, and when the
/// player comes back to the title after that time, the reward screen opens.
/// </summary>
public class PushRewardManager : SingletonScript<PushRewardManager> {

	public double hoursUntilReward = 24;

	public void ScheduleLocalNotifications (string id) {
		PlayerPrefs.SetString("PushRewardId", id);
		PlayerPrefs.SetString("PushRewardTime", DateTime.UtcNow.AddHours(hoursUntilReward).Ticks.ToString());
	}

	public void CancelLocalNotifications () {
		PlayerPrefs.DeleteKey("PushRewardId");
		PlayerPrefs.DeleteKey("PushRewardTime");
	}

	public void CheckForLocalNotifications () {
		if (PlayerPrefs.GetString("PushRewardId", "") != "GIVE_REWARD") {
			return;
		}
		long due;
		if (!long.TryParse(PlayerPrefs.GetString("PushRewardTime", ""), out due) || DateTime.UtcNow.Ticks < due) {
			return;
		}
		CancelLocalNotifications();
		RewardScreen.i.Show();
	}
}
