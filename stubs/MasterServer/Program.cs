// Stand-in for Unity's master server: keeps the hosts registered per game type while their registration connection is open.
// Lines (tab-separated): "REG type name comment guid port players" -> "OK"; "UPD players"; "LIST type" -> one line a host, then an empty line.
using System.Net;
using System.Net.Sockets;

int port = args.Length > 0 ? int.Parse(args[0]) : 23466;
var hosts = new Dictionary<TcpClient, string[]>();
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("Master server listening on 127.0.0.1:" + port);
while (true)
{
	var c = await listener.AcceptTcpClientAsync();
	_ = Task.Run(() => Serve(c));
}

async Task Serve(TcpClient c)
{
	using (c)
	{
		try
		{
			var r = new StreamReader(c.GetStream());
			var w = new StreamWriter(c.GetStream()) { AutoFlush = true };
			for (string s; (s = await r.ReadLineAsync()) != null;)
			{
				var f = s.Split('\t');
				if (f[0] == "REG" && f.Length == 7)
				{
					lock (hosts) hosts[c] = new[] { f[1], f[2], f[3], f[4], ((IPEndPoint)c.Client.RemoteEndPoint).Address.ToString(), f[5], f[6] };
					Console.WriteLine("registered " + f[2] + " (" + f[1] + ") on port " + f[5]);
					await w.WriteAsync("OK\n");
				}
				else if (f[0] == "UPD")
				{
					lock (hosts) if (hosts.TryGetValue(c, out var h)) h[6] = f[1];
				}
				else if (f[0] == "LIST")
				{
					string o;
					lock (hosts) o = string.Concat(hosts.Values.Where(h => h[0] == f[1]).Select(h => string.Join("\t", h.Skip(1)) + "\n"));
					await w.WriteAsync(o + "\n");
					break;
				}
			}
		}
		catch (IOException) { }
		lock (hosts) if (hosts.Remove(c, out var h)) Console.WriteLine("unregistered " + h[1]);
	}
}
