// Stand-in for the engine's web requests (UnityEngine.WWW, WWWForm): real HTTP through
// System.Net.Http. The standard http_proxy setting, read at each request, sends the game's fixed
// server URLs to a proxy such as stubs/PolyServer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>The request runs at once; its results wait for the answer.</summary>
	public class WWW : IDisposable
	{
		readonly Task<Tuple<string, byte[]>> request;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			request = Fetch(url, postData, headers);
		}

		static async Task<Tuple<string, byte[]>> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
			using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
			{
				var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
					message.Content = new ByteArrayContent(postData);
				foreach (var h in headers ?? new Dictionary<string, string>())
					if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
						message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				try
				{
					var answer = await client.SendAsync(message);
					var body = await answer.Content.ReadAsByteArrayAsync();
					return Tuple.Create(answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase, body);
				}
				catch (Exception e)
				{
					return Tuple.Create(e.GetBaseException().Message, new byte[0]);
				}
			}
		}

		/// <summary>
		/// Reading error or text here waits for the answer. Unity's WWW does not wait and gives its
		/// results only once isDone.
		/// </summary>
		public string error { get { return request.Result.Item1; } }
		public string text { get { return Encoding.UTF8.GetString(request.Result.Item2); } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(request.Result.Item2);
				return t;
			}
		}

		public void Dispose() { }
	}

	/// <summary>Fields sent as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public Hashtable headers
		{
			get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}
	}
}
