/// <summary>
/// Why a multiplayer match ended: the opponent left, or it timed out.
/// </summary>
public enum DisconnectReason {
	OpponentLeft,
	Timeout
}
