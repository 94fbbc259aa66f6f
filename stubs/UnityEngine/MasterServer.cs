// Stand-in for UnityEngine.MasterServer, HostData and MasterServerEvent (Unity 4): a client of the loopback
// master server in stubs/MasterServer (one tab-separated line a request).
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine
{
	public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2, RegistrationSucceeded = 3, HostListReceived = 4 }

	public sealed partial class HostData
	{
		public string gameName, comment, guid;
		public string[] ip;
		public int port, connectedPlayers;
	}

	public static partial class MasterServer
	{
		public static string ipAddress;
		public static int port = 23466;
		static TcpClient reg; // open while our host is registered; the server forgets the host when it closes
		static int regPlayers;
		static HostData[] hosts = new HostData[0];

		static TcpClient Open(string line)
		{
			var ip = Network.Loopback(ipAddress);
			if (ip == null) return null;
			var c = new TcpClient(ip.AddressFamily);
			try
			{
				c.Connect(ip, port);
				c.ReceiveTimeout = 3000;
				new StreamWriter(c.GetStream()) { AutoFlush = true }.Write(line + "\n");
				return c;
			}
			catch (SocketException) { c.Dispose(); return null; }
		}
		static string Clean(string s) { return (s ?? "").Replace('\t', ' ').Replace('\n', ' '); }

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer) { Debug.LogError("It's not possible to register a host until it is running."); return; }
			UnregisterHost();
			regPlayers = Network.connections.Length + 1;
			reg = Open(string.Join("\t", "REG", Clean(gameTypeName), Clean(gameName), Clean(comment), Network.player.guid, Network.listenPort, regPlayers));
			string ok = null;
			// The stub waits here for the server's one-line reply, up to the 3000 ms receive
			// timeout, unlike Unity, whose RegisterHost returns at once; the result still reaches
			// scripts through Network.Later.
			try { if (reg != null) ok = new StreamReader(reg.GetStream()).ReadLine(); } catch (IOException) { }
			if (ok != "OK") UnregisterHost();
			// Any failure is reported as RegistrationFailedNoServer; the game-name and game-type
			// failure events are never raised here.
			var e = ok == "OK" ? MasterServerEvent.RegistrationSucceeded : MasterServerEvent.RegistrationFailedNoServer;
			Network.Later(() => Network.Broadcast("OnMasterServerEvent", e));
		}

		public static void UnregisterHost()
		{
			reg?.Dispose();
			reg = null;
		}

		public static void RequestHostList(string gameTypeName)
		{
			var c = Open("LIST\t" + Clean(gameTypeName));
			if (c == null) { Debug.LogWarning("Failed to connect to the master server at " + ipAddress + ":" + port); return; }
			var l = new List<HostData>();
			try
			{
				var r = new StreamReader(c.GetStream());
				for (string s; (s = r.ReadLine()) != null && s != "";)
				{
					var f = s.Split('\t');
					l.Add(new HostData { gameName = f[0], comment = f[1], guid = f[2], ip = new[] { f[3] }, port = int.Parse(f[4]), connectedPlayers = int.Parse(f[5]) });
				}
			}
			catch (IOException) { }
			c.Dispose();
			Network.Later(() => { hosts = l.ToArray(); Network.Broadcast("OnMasterServerEvent", MasterServerEvent.HostListReceived); });
		}

		public static HostData[] PollHostList() { return hosts; }
		public static void ClearHostList() { hosts = new HostData[0]; }

		// from Network.Poll: keeps the registered player count current, and drops the registration once we stop serving
		internal static void Poll()
		{
			if (reg == null) return;
			if (!Network.isServer) { UnregisterHost(); return; }
			int n = Network.connections.Length + 1;
			if (n == regPlayers) return;
			regPlayers = n;
			try { new StreamWriter(reg.GetStream()) { AutoFlush = true }.Write("UPD\t" + n + "\n"); } catch (IOException) { UnregisterHost(); }
		}
	}
}
