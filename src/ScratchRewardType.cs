/// <summary>
/// What a scratch reward grants: coins, or one of four item kinds.
/// </summary>
public enum ScratchRewardType {
	Coins,
	Dunk,
	Team,
	Shoes,
	Ball
}
