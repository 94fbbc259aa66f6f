// Stand-in for UnityEngine.Network, NetworkPeerType, NetworkConnectionError and NetworkDisconnection (Unity 4 legacy networking):
// client/server over TCP on loopback only, read and dispatched on the main thread by Network.Poll() once a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
	public enum NetworkConnectionError
	{
		NoError = 0, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
		ConnectionFailed = 15, TooManyConnectedPlayers = 18, ConnectionBanned = 22, InvalidPassword = 23
	}
	public enum NetworkDisconnection { Disconnected = 19, LostConnection = 20 }

	public static partial class Network
	{
		internal const int ToServer = -1, ToOthers = -2, ToAll = -3;
		class Peer { internal Socket s; internal int index = -1; internal List<byte> inbuf = new List<byte>(), outbuf = new List<byte>(); }

		public static string incomingPassword = "";
		public static float sendRate = 15f;
		public static string natFacilitatorIP = "";
		public static int natFacilitatorPort;
		public static bool isMessageQueueRunning = true;
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(me); } }
		public static NetworkPlayer[] connections { get { return isServer || isClient ? peers.Where(p => p.index >= 0).Select(p => new NetworkPlayer(p.index)).ToArray() : new NetworkPlayer[0]; } }

		internal static int me = -1; // our player index: 0 the server, 1.. the clients, -1 not connected
		internal static int listenPort;
		static int maxConnections, nextPlayer, nextView;
		static bool sending = true;
		static TcpListener listener;
		static readonly List<Peer> peers = new List<Peer>(); // server: its clients; client: the server
		static readonly string myGuid = Guid.NewGuid().ToString("N");
		static readonly Dictionary<int, string> guids = new Dictionary<int, string>();
		static readonly List<KeyValuePair<NetworkViewID, byte[]>> buffer = new List<KeyValuePair<NetworkViewID, byte[]>>(); // server: buffered calls for newcomers
		static readonly List<Action> later = new List<Action>(), held = new List<Action>();

		internal static string GuidOf(int i) { string g; return i == me ? myGuid : guids.TryGetValue(i, out g) ? g : i.ToString(); }
		internal static IPAddress Loopback(string a)
		{
			IPAddress ip;
			return a == "localhost" ? IPAddress.Loopback : IPAddress.TryParse(a ?? "", out ip) && IPAddress.IsLoopback(ip) ? ip : null;
		}
		internal static void Later(Action a) { later.Add(a); }
		// sends a message to every script of every active object, as Unity does for network events
		internal static void Broadcast(string msg, params object[] args)
		{
			foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour))) NetworkView.Invoke(mb, msg, args, false, default(NetworkMessageInfo));
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			// Listens on the loopback address only and ignores useNat, where Unity accepts
			// connections on every interface and can use NAT punchthrough.
			try { listener = new TcpListener(IPAddress.Loopback, listenPort); listener.Start(); }
			catch (SocketException) { listener = null; return NetworkConnectionError.CreateSocketOrThreadFailure; }
			maxConnections = connections;
			Network.listenPort = listenPort;
			me = 0;
			peerType = NetworkPeerType.Server;
			Later(() => Broadcast("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host, string password) { return Connect(host.ip[0], host.port, password); }
		public static NetworkConnectionError Connect(string IP, int remotePort, string password)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			// Only "localhost" or a loopback address is accepted. Any other address fails as
			// ConnectionFailed through OnFailedToConnect, where Unity connects to remote hosts.
			var ip = Loopback(IP);
			var s = ip == null ? null : new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			try { if (s == null) throw new SocketException(); s.Connect(ip, remotePort); }
			catch (SocketException)
			{
				s?.Dispose();
				Later(() => Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
				return NetworkConnectionError.NoError;
			}
			s.NoDelay = true;
			peers.Add(new Peer { s = s, index = 0 });
			peerType = NetworkPeerType.Connecting;
			Send(peers[0], Msg('H', w => { w.Write(myGuid); w.Write(password ?? ""); }));
			return NetworkConnectionError.NoError;
		}

		/// <summary>
		/// timeout is ignored. Each peer gets its closing message through a blocking send of at
		/// most a second (Shut), where Unity uses timeout as the milliseconds to wait for the
		/// disconnection notice.
		/// </summary>
		public static void Disconnect(int timeout = 200)
		{
			var was = peerType;
			Reset();
			if (was == NetworkPeerType.Server || was == NetworkPeerType.Client) Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		/// <summary>
		/// sendDisconnectionNotification is ignored and a closing message always goes out, where
		/// Unity drops the player without notice when it is false.
		/// </summary>
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			var p = peers.FirstOrDefault(x => x.index == target.index);
			if (p == null) return;
			if (isServer) Drop(p, NetworkDisconnection.Disconnected); else Disconnect();
		}

		public static NetworkViewID AllocateViewID() { return new NetworkViewID { id = ++nextView, owner = me }; }

		/// <summary>
		/// group is ignored, where Unity tags the instantiation with that network group.
		/// </summary>
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (me < 0) return Object.Instantiate(prefab, position, rotation);
			var src = prefab as GameObject ?? ((Component)prefab).gameObject;
			var ids = src.GetComponentsInChildren<NetworkView>(true).Select(v => AllocateViewID()).ToArray();
			var f = Msg('I', w => { w.Write(me); w.Write(src.name); Arg(w, position); Arg(w, rotation); w.Write(ids.Length); foreach (var id in ids) Arg(w, id); });
			Out(ids.FirstOrDefault(), f, ToAll, true, me);
			return Clone(prefab, position, rotation, ids);
		}
		// the clone's views take the given IDs before their Awake (NetworkView.EngineCloned)
		internal static readonly Queue<NetworkViewID> cloneIDs = new Queue<NetworkViewID>();
		static Object Clone(Object prefab, Vector3 position, Quaternion rotation, NetworkViewID[] ids)
		{
			foreach (var id in ids) cloneIDs.Enqueue(id);
			try { return Object.Instantiate(prefab, position, rotation); } finally { cloneIDs.Clear(); }
		}

		public static void Destroy(GameObject go)
		{
			foreach (var v in go.GetComponentsInChildren<NetworkView>(true))
				if (me >= 0)
				{
					var id = v.viewID;
					if (isServer) buffer.RemoveAll(b => b.Key.Equals(id));
					Out(id, Msg('D', w => Arg(w, id)), ToAll, false, me);
				}
			Object.Destroy(go);
		}

		public static void RemoveRPCs(NetworkViewID viewID)
		{
			if (isServer) buffer.RemoveAll(b => b.Key.Equals(viewID) && b.Value[4] == 'R');
			else if (isClient) Send(peers[0], Msg('X', w => Arg(w, viewID)));
		}

		// view IDs here carry no level prefix: the held message queue is what keeps calls out of a loading level
		public static void SetLevelPrefix(int prefix) { sentStates.Clear(); }

		/// <summary>
		/// group is ignored, so this turns all of this peer's sending off or on, where Unity
		/// switches only the given group.
		/// </summary>
		public static void SetSendingEnabled(int group, bool enabled)
		{
			sending = enabled;
			if (!enabled) return;
			var h = held.ToArray();
			held.Clear();
			foreach (var a in h) a();
		}

		internal static void SendRPC(NetworkView view, string name, int to, bool buffered, object[] args)
		{
			if (me < 0) { if (peerType == NetworkPeerType.Disconnected && (to == ToAll || to == ToServer)) view.Call(name, args, me); return; }
			var id = view.viewID;
			var f = Msg('R', w => { w.Write(me); w.Write(to); w.Write(buffered); Arg(w, id); w.Write(name); w.Write((byte)args.Length); foreach (var a in args) Arg(w, a); });
			bool local = to == ToAll || to == me || to == ToServer && isServer;
			if (!local || to == ToAll) Out(id, f, to, buffered, me);
			if (local) view.Call(name, args, me);
		}

		// the frame loop calls this once a frame (main thread): accepts, reads and dispatches what came in
		internal static void Poll()
		{
			MasterServer.Poll();
			var l = later.ToArray();
			later.Clear();
			foreach (var a in l) a();
			while (listener != null && isMessageQueueRunning && listener.Pending())
			{
				var s = listener.AcceptSocket();
				s.NoDelay = true;
				peers.Add(new Peer { s = s });
			}
			foreach (var p in peers.ToArray()) Read(p);
			foreach (var p in peers) if (p.s != null && p.outbuf.Count > 0) Flush(p);
			SyncStates();
		}

		// the observed Transforms of the views we own that changed since they were last sent, to every other peer (through the server)
		static readonly Dictionary<NetworkViewID, string> sentStates = new Dictionary<NetworkViewID, string>();
		static double lastSync;
		static void SyncStates()
		{
			if (me < 0 || !sending || !isMessageQueueRunning || Engine.realtime - lastSync < 1 / sendRate - 1e-6) return;
			lastSync = Engine.realtime;
			foreach (var v in Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.comps).OfType<NetworkView>().ToList())
			{
				var t = v.observed as Transform;
				if (v.destroyed || t == null || v.stateSynchronization == NetworkStateSynchronization.Off || !v.isMine) continue;
				var id = v.viewID;
				var f = Msg('S', w =>
				{
					Arg(w, id); Arg(w, t.position); Arg(w, t.rotation); w.Write(t.childCount);
					foreach (Transform c in t) { w.Write(c.name); Arg(w, c.localPosition); Arg(w, c.localRotation); }
				});
				var key = Convert.ToBase64String(f);
				string last;
				if (v.stateSynchronization == NetworkStateSynchronization.ReliableDeltaCompressed && sentStates.TryGetValue(id, out last) && last == key) continue;
				sentStates[id] = key;
				Out(id, f, ToOthers, false, me);
			}
		}

		static void Read(Peer p)
		{
			if (p.s == null) return;
			var why = (NetworkDisconnection)0;
			try
			{
				while (p.s.Available > 0) { var b = new byte[p.s.Available]; p.inbuf.AddRange(b.Take(p.s.Receive(b))); }
				if (p.s.Poll(0, SelectMode.SelectRead) && p.s.Available == 0) why = NetworkDisconnection.LostConnection;
			}
			catch (SocketException) { why = NetworkDisconnection.LostConnection; }
			while (p.s != null && isMessageQueueRunning && p.inbuf.Count >= 4)
			{
				int n = BitConverter.ToInt32(p.inbuf.GetRange(0, 4).ToArray(), 0);
				if (p.inbuf.Count < n + 4) break;
				var f = p.inbuf.GetRange(0, n + 4).ToArray();
				p.inbuf.RemoveRange(0, n + 4);
				Handle(p, f);
			}
			if (why != 0 && p.s != null && p.inbuf.Count == 0) Drop(p, why);
		}

		static void Handle(Peer p, byte[] f)
		{
			var r = new BinaryReader(new MemoryStream(f, 5, f.Length - 5));
			switch ((char)f[4])
			{
			case 'H': // server: a client says hello
				{
					string guid = r.ReadString(), pw = r.ReadString();
					var err = pw != (incomingPassword ?? "") ? NetworkConnectionError.InvalidPassword
						: peers.Count(x => x.index > 0) >= maxConnections ? NetworkConnectionError.TooManyConnectedPlayers : NetworkConnectionError.NoError;
					if (err != NetworkConnectionError.NoError) { Send(p, Msg('J', w => w.Write((int)err))); Shut(p); peers.Remove(p); return; }
					p.index = ++nextPlayer;
					guids[p.index] = guid;
					Send(p, Msg('A', w => { w.Write(p.index); w.Write(myGuid); }));
					foreach (var b in buffer.ToArray()) Send(p, b.Value);
					sentStates.Clear();
					Broadcast("OnPlayerConnected", new NetworkPlayer(p.index));
					break;
				}
			case 'A': // client: accepted
				me = r.ReadInt32();
				guids[0] = r.ReadString();
				peerType = NetworkPeerType.Client;
				Broadcast("OnConnectedToServer");
				break;
			case 'J': // client: refused
				var e = (NetworkConnectionError)r.ReadInt32();
				Reset();
				Broadcast("OnFailedToConnect", e);
				break;
			case 'R':
				{
					int from = r.ReadInt32(), to = r.ReadInt32();
					bool buffered = r.ReadBoolean();
					var id = (NetworkViewID)Arg(r);
					if (isServer) Route(id, f, to, buffered, from);
					if (isClient || to <= 0)
					{
						var name = r.ReadString();
						var args = new object[r.ReadByte()];
						for (int i = 0; i < args.Length; i++) args[i] = Arg(r);
						var v = Find(id);
						if (v) v.Call(name, args, from); else Debug.LogWarning("View ID " + id + " not found during lookup of RPC " + name);
					}
					break;
				}
			case 'I':
				{
					int from = r.ReadInt32();
					string name = r.ReadString();
					Vector3 pos = (Vector3)Arg(r);
					Quaternion rot = (Quaternion)Arg(r);
					var ids = new NetworkViewID[r.ReadInt32()];
					for (int i = 0; i < ids.Length; i++) ids[i] = (NetworkViewID)Arg(r);
					if (isServer) Route(ids.FirstOrDefault(), f, ToAll, true, from);
					var prefab = Resources.Load(name) as GameObject ?? Engine.resources.Values.OfType<GameObject>().FirstOrDefault(g => g.name == name);
					if (prefab) Clone(prefab, pos, rot, ids); else Debug.LogError("Network.Instantiate: no prefab registered as a resource named " + name);
					break;
				}
			case 'D':
				{
					var id = (NetworkViewID)Arg(r);
					if (isServer) { buffer.RemoveAll(b => b.Key.Equals(id)); Route(id, f, ToAll, false, p.index); }
					var v = Find(id);
					if (v) Object.Destroy(v.gameObject);
					break;
				}
			case 'X':
				RemoveRPCs((NetworkViewID)Arg(r));
				break;
			case 'S': // the owner's state of an observed Transform
				{
					var id = (NetworkViewID)Arg(r);
					if (isServer) Route(id, f, ToOthers, false, p.index);
					var v = Find(id);
					var t = v && !v.isMine ? v.observed as Transform : null;
					if (t == null) break;
					t.position = (Vector3)Arg(r);
					t.rotation = (Quaternion)Arg(r);
					for (int n = r.ReadInt32(); n > 0; n--)
					{
						var c = t.Find(r.ReadString());
						Vector3 lp = (Vector3)Arg(r);
						Quaternion lr = (Quaternion)Arg(r);
						if (c != null) { c.localPosition = lp; c.localRotation = lr; }
					}
					break;
				}
			case 'B': // the other side closed the connection on purpose
				Drop(p, NetworkDisconnection.Disconnected);
				break;
			}
		}

		static NetworkView Find(NetworkViewID id)
		{
			// inactive objects included: a view is reachable by its ID as long as it lives
			return Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.comps).OfType<NetworkView>().FirstOrDefault(v => !v.destroyed && v.viewID.Equals(id));
		}

		// sends what this peer originates (held while sending is disabled): a client to the server, the server to its clients
		static void Out(NetworkViewID id, byte[] f, int to, bool buffered, int from)
		{
			if (!sending) { held.Add(() => Out(id, f, to, buffered, from)); return; }
			if (isServer) Route(id, f, to, buffered, from);
			else if (isClient) Send(peers[0], f);
		}

		// server: relays a call to the clients it is for, and keeps it for newcomers when buffered
		static void Route(NetworkViewID id, byte[] f, int to, bool buffered, int from)
		{
			if (buffered) buffer.Add(new KeyValuePair<NetworkViewID, byte[]>(id, f));
			foreach (var p in peers.ToArray()) if (p.index > 0 && p.index != from && (to <= ToOthers || to == p.index)) Send(p, f);
		}

		// what a peer that does not read now cannot take waits in its queue (sent again each frame): a run never blocks on another
		static void Send(Peer p, byte[] f)
		{
			if (p.s == null) return;
			p.outbuf.AddRange(f);
			Flush(p);
		}
		static void Flush(Peer p)
		{
			try
			{
				p.s.Blocking = false;
				while (p.outbuf.Count > 0) p.outbuf.RemoveRange(0, p.s.Send(p.outbuf.ToArray()));
			}
			catch (SocketException e) { if (e.SocketErrorCode != SocketError.WouldBlock) p.outbuf.Clear(); }
		}

		// sends what is left (for a second at most) and closes
		static void Shut(Peer p)
		{
			try { p.s.Blocking = true; p.s.SendTimeout = 1000; p.s.Send(p.outbuf.ToArray()); } catch (SocketException) { }
			p.outbuf.Clear();
			p.s.Close();
			p.s = null;
		}

		static void Close(Peer p)
		{
			p.outbuf.AddRange(Msg('B', w => { }));
			Shut(p);
		}

		static void Drop(Peer p, NetworkDisconnection why)
		{
			Close(p);
			peers.Remove(p);
			if (isServer) { if (p.index > 0) Broadcast("OnPlayerDisconnected", new NetworkPlayer(p.index)); return; }
			var was = peerType;
			Reset();
			if (was == NetworkPeerType.Client) Broadcast("OnDisconnectedFromServer", why);
			else Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
		}

		// for Engine.Reset: forget every connection and setting
		internal static void Shutdown()
		{
			Reset();
			later.Clear();
			isMessageQueueRunning = sending = true;
			MasterServer.UnregisterHost();
			MasterServer.ClearHostList();
		}

		static void Reset()
		{
			foreach (var p in peers) if (p.s != null) Close(p);
			peers.Clear();
			listener?.Stop();
			listener = null;
			peerType = NetworkPeerType.Disconnected;
			me = -1;
			nextPlayer = 0;
			buffer.Clear();
			guids.Clear();
			sentStates.Clear();
			held.Clear();
		}

		static byte[] Msg(char kind, Action<BinaryWriter> body)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(0);
			w.Write((byte)kind);
			body(w);
			var b = ms.ToArray();
			BitConverter.GetBytes(b.Length - 4).CopyTo(b, 0);
			return b;
		}

		// the argument types an [RPC] method may take
		static void Arg(BinaryWriter w, object a)
		{
			if (a is int) { w.Write('i'); w.Write((int)a); }
			else if (a is float) { w.Write('f'); w.Write((float)a); }
			else if (a is string) { w.Write('s'); w.Write((string)a); }
			else if (a is bool) { w.Write('b'); w.Write((bool)a); }
			else if (a is Vector3) { var v = (Vector3)a; w.Write('v'); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
			else if (a is Quaternion) { var q = (Quaternion)a; w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
			else if (a is NetworkPlayer) { w.Write('p'); w.Write(((NetworkPlayer)a).index); }
			else if (a is NetworkViewID) { var n = (NetworkViewID)a; w.Write('n'); w.Write(n.id); w.Write(n.owner); }
			else throw new ArgumentException("RPC argument of unsupported type " + (a == null ? "null" : a.GetType().Name));
		}
		static object Arg(BinaryReader r)
		{
			switch (r.ReadChar())
			{
			case 'i': return r.ReadInt32();
			case 'f': return r.ReadSingle();
			case 's': return r.ReadString();
			case 'b': return r.ReadBoolean();
			case 'v': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case 'q': return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case 'p': return new NetworkPlayer(r.ReadInt32());
			default: return new NetworkViewID { id = r.ReadInt32(), owner = r.ReadInt32() };
			}
		}
	}
}
