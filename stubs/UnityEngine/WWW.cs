// Stand-in for Unity's WWW (the real engine is not in the repository): requests go through the BCL's
// HttpClient (which honours HTTP_PROXY) and complete at the end of the frame that made them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static readonly List<WWW> s_Pending = new List<WWW>();
		static Task s_Last = Task.CompletedTask;
		readonly Task m_Task;
		bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			// Requests reach the server one at a time in the order made, so a post made before a fetch is seen by it.
			lock (s_Pending) m_Task = s_Last = s_Last.ContinueWith(t => Run(url, postData, headers)).Unwrap();
			s_Pending.Add(this);
		}

		async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					// The downloads that fill the device's cache (its sounds) are not in the project, so a file that
					// is not there is missing sound: a blank placeholder, as the design stands in for missing art.
					string path = Uri.UnescapeDataString(url.Substring(7));
					if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				if (postData != null && req.Content.Headers.ContentType == null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				using (HttpResponseMessage res = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					m_Headers["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) m_Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers) m_Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if ((int)res.StatusCode >= 400) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
				m_Bytes = new byte[0];
			}
		}

		// The frame loop waits for every request of the frame, so no result depends on network timing.
		internal static void CompletePending()
		{
			foreach (WWW w in s_Pending.ToArray()) w.Complete();
		}
		void Complete()
		{
			if (m_Done) return;
			try { m_Task.Wait(); } catch (Exception) { }
			m_Done = true;
			s_Pending.Remove(this);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public byte[] bytes { get { Complete(); return m_Bytes; } }
		public string text { get { return Decode(bytes); } }
		public string error { get { Complete(); return m_Error; } }
		public AudioClip GetAudioClip(bool threeD, bool stream) { Complete(); return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return GetAudioClip(threeD, stream); }
		public void Dispose() { }

		internal static string Decode(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s ?? "", Encoding.UTF8); }
	}
}
