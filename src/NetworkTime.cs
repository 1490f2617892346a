using UnityEngine;

/// <summary>
/// The match clock both copies share. The client asks the server for its time (TIME_REQUEST),
/// takes half the round trip as the delay, and confirms with CLOCK_SYNC; the server's own clock
/// is the match clock.
/// </summary>
public class NetworkTime : SingletonScript<NetworkTime> {

	private static float offset;
	public static bool clockSyncIsComplete;

	public static float Time () {
		return UnityEngine.Time.realtimeSinceStartup + offset;
	}

	public static void Reset () {
		offset = 0f;
		clockSyncIsComplete = false;
	}

	/// <summary>
	/// Sent by the client: a request carries 0 and the client's send time.
	/// </summary>
	public static void SyncWithPeer () {
		ByteStream packet = new ByteStream();
		packet.Serialize((int)PacketType.TIME_REQUEST);
		packet.Serialize(0);
		packet.Serialize(UnityEngine.Time.realtimeSinceStartup);
		MultiplayerManager.SendPacket(packet.Bytes, true);
	}

	/// <summary>
	/// The server answers a request with 1, the client's send time and its own time; the client
	/// sets its offset from the answer and tells the server the clocks agree.
	/// </summary>
	public void ReceiveTimeRequest (ByteStream stream) {
		int reply = 0;
		float sentAt = 0f;
		stream.Deserialize(ref reply);
		stream.Deserialize(ref sentAt);
		if (reply == 0) {
			ByteStream answer = new ByteStream();
			answer.Serialize((int)PacketType.TIME_REQUEST);
			answer.Serialize(1);
			answer.Serialize(sentAt);
			answer.Serialize(Time());
			MultiplayerManager.SendPacket(answer.Bytes, true);
			return;
		}
		float serverTime = 0f;
		stream.Deserialize(ref serverTime);
		float now = UnityEngine.Time.realtimeSinceStartup;
		offset = serverTime + (now - sentAt) * 0.5f - now;
		clockSyncIsComplete = true;
		ByteStream done = new ByteStream();
		done.Serialize((int)PacketType.CLOCK_SYNC);
		MultiplayerManager.SendPacket(done.Bytes, true);
	}

	public void clockSyncComplete () {
		clockSyncIsComplete = true;
	}
}
