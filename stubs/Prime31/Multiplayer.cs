// Stand-in for Prime31's Play Games real-time multiplayer (namespace Prime31): rooms on a small relay bound to
// 127.0.0.1 at PlayGamesSettings.RelayPort. The first copy of the program to ask starts the relay; the relay puts
// two copies in a room and hands each one's messages to the other. Events fire on the engine's main loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Prime31
{
	public enum GPGRoomUpdateStatus { Ok, ClientReconnectRequired, NetworkError, InternalError }

	public class GPGRoom { public string roomId; public string[] participantNames; }

	public static class GPGMultiplayerManager
	{
		public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomCreatedEvent;
		public static event Action<GPGRoom, GPGRoomUpdateStatus> onJoinedRoomEvent;
		public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent;
		public static event Action onConnectedToRoomEvent;
		public static event Action<bool> onWaitingRoomCompletedEvent;
		public static event Action<string> onInvitationReceivedEvent;
		public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;

		internal static void Created(GPGRoom r) { if (onRoomCreatedEvent != null) onRoomCreatedEvent(r, GPGRoomUpdateStatus.Ok); }
		internal static void Joined(GPGRoom r) { if (onJoinedRoomEvent != null) onJoinedRoomEvent(r, GPGRoomUpdateStatus.Ok); }
		/// <summary>
		/// Connected, room-connected and waiting-room-completed all fire together once the relay
		/// pairs this copy.
		/// </summary>
		internal static void Connected(GPGRoom r) {
			if (onConnectedToRoomEvent != null) onConnectedToRoomEvent();
			if (onRoomConnectedEvent != null) onRoomConnectedEvent(r, GPGRoomUpdateStatus.Ok);
			if (onWaitingRoomCompletedEvent != null) onWaitingRoomCompletedEvent(true);
		}
		internal static void Received(string sender, byte[] data) { if (onRealTimeMessageReceivedEvent != null) onRealTimeMessageReceivedEvent(sender, data); }
	}

	public static class GPGMultiplayer
	{
		// Frame kinds between a copy and the relay: [int length][byte kind][payload].
		internal const byte Join = 1, Start = 2, Message = 3, Left = 4;
		static TcpClient client;
		static Stream stream;
		static GPGRoom room;
		static string peer;

		/// <summary>
		/// Opponent counts and variant are ignored, and no selector appears: the relay always pairs
		/// exactly two copies.
		/// </summary>
		public static void showPlayerSelector(int minOpponents, int maxOpponents, int variant) { Enter(false); }
		/// <summary>
		/// Only logs; no inbox is shown.
		/// </summary>
		public static void showInvitationInbox() { Debug.Log("Play Games: invitation inbox"); }
		/// <summary>
		/// The invitation id is ignored: joining just waits for the next free partner, as the
		/// selector does, but reports a joined room instead of a created one.
		/// </summary>
		public static void joinRoomWithInvitation(string invitationId) { Enter(true); }

		public static void leaveRoom() {
			if (client == null) return;
			try { Send(Left, new byte[0]); } catch (IOException) { }
			client.Close();
			client = null; room = null;
		}
		public static void sendReliableRealtimeMessageToAll(byte[] data) { if (room != null) Send(Message, data); }
		/// <summary>
		/// Goes over the same TCP link as reliable messages, so nothing is dropped or reordered
		/// here.
		/// </summary>
		public static void sendUnreliableRealtimeMessageToAll(byte[] data) { if (room != null) Send(Message, data); }

		static void Enter(bool invited) {
			leaveRoom();
			int port = PlayGamesSettings.RelayPort;
			Relay.EnsureRunning(port);
			client = new TcpClient();
			client.Connect(IPAddress.Loopback, port);
			stream = client.GetStream();
			// Each copy makes its own room id, so the two players in one match see different
			// roomId values.
			GPGRoom created = new GPGRoom { roomId = Guid.NewGuid().ToString("N") };
			Send(Join, Encoding.UTF8.GetBytes(PlayGamesSettings.PlayerName));
			Engine.Post(() => { if (invited) GPGMultiplayerManager.Joined(created); else GPGMultiplayerManager.Created(created); });
			TcpClient mine = client;
			new Thread(() => Listen(mine, created)) { IsBackground = true }.Start();
		}

		static void Listen(TcpClient mine, GPGRoom created) {
			try {
				Stream s = mine.GetStream();
				while (true) {
					byte kind; byte[] data;
					if (!Relay.Read(s, out kind, out data)) break;
					if (kind == Start) {
						peer = Encoding.UTF8.GetString(data);
						created.participantNames = new[] { PlayGamesSettings.PlayerName, peer };
						Engine.Post(() => { room = created; GPGMultiplayerManager.Connected(created); });
					}
					else if (kind == Message) Engine.Post(() => { if (client == mine) GPGMultiplayerManager.Received(peer, data); });
					else if (kind == Left) Engine.Post(() => { if (client == mine) room = null; });
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		// A closed relay means the room is gone.
		static void Send(byte kind, byte[] data) {
			try { lock (stream) Relay.Write(stream, kind, data); }
			catch (IOException) { room = null; }
		}
	}

	// The relay: pairs copies as they join and forwards what each sends to the other.
	static class Relay
	{
		static TcpListener listener;

		internal static void EnsureRunning(int port) {
			if (listener != null) return;
			try {
				TcpListener l = new TcpListener(IPAddress.Loopback, port);
				l.Start();
				listener = l;
			}
			catch (SocketException) { return; }
			new Thread(Accept) { IsBackground = true }.Start();
		}

		static void Accept() {
			Session waiting = null;
			object gate = new object();
			while (true) {
				TcpClient c;
				try { c = listener.AcceptTcpClient(); } catch (SocketException) { return; }
				Session s = new Session { stream = c.GetStream() };
				new Thread(() => {
					byte kind; byte[] data;
					while (Read(s.stream, out kind, out data)) {
						if (kind == GPGMultiplayer.Join) {
							s.name = data;
							lock (gate) {
								// The relay pairs copies first come, first served, so a third copy
								// waits for a fourth.
								if (waiting != null && waiting.open) {
									s.other = waiting; waiting.other = s; waiting = null;
									s.other.Send(GPGMultiplayer.Start, s.name); s.Send(GPGMultiplayer.Start, s.other.name);
								}
								else waiting = s;
							}
						}
						else if (s.other != null) s.other.Send(kind, data);
						if (kind == GPGMultiplayer.Left) break;
					}
					s.open = false;
					lock (gate) if (waiting == s) waiting = null;
					if (s.other != null) s.other.Send(GPGMultiplayer.Left, new byte[0]);
				}) { IsBackground = true }.Start();
			}
		}

		class Session
		{
			public Stream stream;
			public byte[] name = new byte[0];
			public Session other;
			public bool open = true;
			public void Send(byte kind, byte[] data) { try { lock (stream) Write(stream, kind, data); } catch (IOException) { } catch (ObjectDisposedException) { } }
		}

		internal static void Write(Stream s, byte kind, byte[] data) {
			byte[] frame = new byte[5 + data.Length];
			BitConverter.GetBytes(data.Length + 1).CopyTo(frame, 0);
			frame[4] = kind;
			data.CopyTo(frame, 5);
			s.Write(frame, 0, frame.Length);
			s.Flush();
		}
		internal static bool Read(Stream s, out byte kind, out byte[] data) {
			kind = 0; data = null;
			byte[] head = new byte[4];
			if (!Fill(s, head)) return false;
			byte[] body = new byte[BitConverter.ToInt32(head, 0)];
			if (body.Length < 1 || !Fill(s, body)) return false;
			kind = body[0];
			data = new byte[body.Length - 1];
			Array.Copy(body, 1, data, 0, data.Length);
			return true;
		}
		static bool Fill(Stream s, byte[] buffer) {
			int got = 0;
			while (got < buffer.Length) {
				int n;
				try { n = s.Read(buffer, got, buffer.Length - got); } catch (IOException) { return false; } catch (ObjectDisposedException) { return false; }
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}
	}
}
