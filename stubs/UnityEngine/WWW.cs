// Stand-in for Unity 4's WWW and WWWForm: real HTTP (System.Net.Http) and file:// reads in the background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	// The request runs in the background; its result lands on the main loop (Engine.Post), so isDone turns
	// true at the start of a frame: Engine.Step waits for requests in flight, so a request made in one frame
	// is done from the next frame on, whatever the pace of the frames. error is null on success.
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(8) };

		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) { m_url = url; Start(null, null); }
		public WWW(string url, WWWForm form) { m_url = url; Start(form.data, form.headers); }
		public WWW(string url, byte[] postData) { m_url = url; Start(postData ?? new byte[0], null); }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_url = url;
			Dictionary<string, string> h = new Dictionary<string, string>();
			if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value != null ? e.Value.ToString() : "";
			Start(postData ?? new byte[0], h);
		}
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { m_url = url; Start(postData ?? new byte[0], headers); }

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the request completes in this stub, unlike
		/// Unity's WWW, which reports fractional progress during the download.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_done) return "";
				byte[] b = m_bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		AssetBundle m_bundle;
		// the downloaded bytes opened as a bundle (AssetBundle's container), once
		public AssetBundle assetBundle { get { if (m_done && (object)m_bundle == null) m_bundle = AssetBundle.Open(m_bytes); return m_bundle; } }

		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }

		void Start(byte[] post, Dictionary<string, string> headers)
		{
			string url = m_url;
			System.Threading.Interlocked.Increment(ref Engine.s_inflight);
			Task.Run(async delegate
			{
				byte[] body = new byte[0];
				string err = null;
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					{
						string path = Uri.UnescapeDataString(url.Substring(7));
						if (File.Exists(path)) body = File.ReadAllBytes(path);
						else err = "Couldn't open file " + path;
					}
					else
					{
						HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
						string contentType = null;
						if (headers != null)
							foreach (KeyValuePair<string, string> kv in headers)
							{
								if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
								else if (string.Equals(kv.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
								else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
							}
						if (post != null)
						{
							ByteArrayContent content = new ByteArrayContent(post);
							content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
							req.Content = content;
						}
						using (HttpResponseMessage resp = await s_client.SendAsync(req))
						{
							body = await resp.Content.ReadAsByteArrayAsync();
							if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						}
					}
				}
				catch (Exception ex)
				{
					err = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
				}
				Engine.Post(delegate
				{
					m_bytes = body;
					m_error = err;
					m_done = true;
				});
				System.Threading.Interlocked.Decrement(ref Engine.s_inflight);
			});
		}
	}
}
