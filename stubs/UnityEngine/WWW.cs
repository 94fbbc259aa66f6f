// Stand-in for UnityEngine.WWW (Unity 4): a GET to a loopback address is real; any other host fails at once and nothing is sent.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed partial class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;
		string failure;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Uri u;
			IPAddress ip;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https"))
				failure = "<url> malformed";
			else if (IPAddress.TryParse(u.Host.Trim('[', ']'), out ip) ? !IPAddress.IsLoopback(ip) : !u.IsLoopback)
				failure = ip != null ? "couldn't connect to host" : "Could not resolve host: " + u.Host;
			else
				task = Get(u);
		}

		async Task<byte[]> Get(Uri u)
		{
			using (var r = await client.GetAsync(u).ConfigureAwait(false)) {
				if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
				return await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
		}

		public bool isDone { get { return task == null || task.IsCompleted; } }

		public string error
		{
			get
			{
				if (failure == null && task != null && task.IsFaulted) {
					var e = task.Exception.GetBaseException();
					failure = e is HttpRequestException ? "couldn't connect to host" : e.Message;
				}
				return failure;
			}
		}

		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// Nothing is done in this stub, unlike Unity, where Dispose aborts a download still in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
