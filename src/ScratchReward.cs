using UnityEngine;

/// <summary>
/// The prize under a scratch-off card, of the kind its prefab is for: coins, or the item whose id
/// it is set to. Give grants it.
/// </summary>
public class ScratchReward : MonoBehaviour {
	public ScratchRewardType type;
	public CCText text;

	private int number;

	public void Set (int n) {
		number = n;
		if (text != null) {
			text.Text = type == ScratchRewardType.Coins ? n.ToString("n0") : string.Empty;
		}
	}

	public void Give () {
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		switch (type) {
			case ScratchRewardType.Coins: SingletonScript<CurrencyManager>.i.Give(number); break;
			case ScratchRewardType.Team: cm.UnlockTeam(number); break;
			case ScratchRewardType.Shoes: cm.UnlockShoes(number); break;
			case ScratchRewardType.Ball: cm.UnlockBall(number); break;
			case ScratchRewardType.Dunk: cm.UnlockDunk(number); break;
		}
	}
}
