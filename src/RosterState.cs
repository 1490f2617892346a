/// <summary>
/// Playerboard counts the values and steps through them by number, so they run 0 to count - 1.
/// </summary>
public enum RosterState {
	Teams,
	Shoes,
	Dunks,
	Balls,
	Extras,
	Coins
}
