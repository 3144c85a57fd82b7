// Stand-in for the Unity engine's WWW and WWWForm: files are read at once, http(s) goes through HttpClient in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly object gate = new object();
		volatile bool done;
		byte[] data;
		string err;
		public readonly string url;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url == null) { Finish(null, "empty url"); return; }
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				HttpContent content = form == null ? null : new FormUrlEncodedContent(form.fields);
				Task.Run(async () =>
				{
					try
					{
						HttpResponseMessage resp = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
						byte[] body = await resp.Content.ReadAsByteArrayAsync();
						Finish(body, resp.IsSuccessStatusCode ? null : ((int)resp.StatusCode + " " + resp.ReasonPhrase));
					}
					catch (Exception e) { Finish(new byte[0], e.GetBaseException().Message); }
				});
				return;
			}
			try { Finish(File.ReadAllBytes(url), null); }
			catch (Exception e) { Finish(new byte[0], "Couldn't open file " + url + ": " + e.Message); }
		}

		void Finish(byte[] body, string error)
		{
			lock (gate) { data = body ?? new byte[0]; err = error; }
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { lock (gate) return done ? err : null; } }
		public byte[] bytes { get { lock (gate) return done ? data : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		/// <summary>
		/// Progress only jumps from 0 to 1 in this stub, unlike Unity, where it passes through
		/// values in between while a download runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// Dispose does nothing here, unlike Unity's, which aborts a running download, so a request
		/// in flight still completes and fills this object.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			StringBuilder b = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s))
			{
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') b.Append((char)c);
				else if (c == ' ') b.Append('+');
				else b.Append('%').Append(c.ToString("x2"));
			}
			return b.ToString();
		}
	}
}
