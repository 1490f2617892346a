/// <summary>
/// A prize a scratch-off can hold: a number of coins, or the id of an item.
/// </summary>
public class PossibleReward {
	public ScratchRewardType type;
	public int number;

	public PossibleReward () { }

	public PossibleReward (ScratchRewardType t, int n) {
		type = t;
		number = n;
	}
}
