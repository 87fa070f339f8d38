// Stand-in for Unity's WWW, WWWForm, AssetBundle and Caching: downloads run on a background task
// (HttpClient for http/https, the file system for file:// and plain paths) and a coroutine waits
// for isDone. Host names are rewritten through WWW.HostMap (to plain http on this machine); other hosts are unreachable, as on a
// device without network, so no run calls a real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public class WWW : IDisposable
	{
		public static Dictionary<string, string> HostMap = ReadHostMap();
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		static readonly Dictionary<string, byte[]> s_Cache = new Dictionary<string, byte[]>();

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Engine.Log("[www] " + (postData == null ? "GET " : "POST ") + url);
			m_Task = Task.Run(() => Fetch(url, postData, headers));
		}
		WWW(string url, byte[] cached)
		{
			this.url = url;
			m_Bytes = cached;
			m_Task = Task.CompletedTask;
		}

		static Dictionary<string, string> ReadHostMap()
		{
			var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string env = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
			foreach (string pair in env.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) map[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
			}
			return map;
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
					if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
					else m_Error = "Couldn't open file " + path;
					return;
				}
				UriBuilder uri = new UriBuilder(url);
				if (HostMap.TryGetValue(uri.Host, out string target))
				{
					string[] hp = target.Split(':');
					uri.Scheme = "http";
					uri.Host = hp[0];
					uri.Port = hp.Length > 1 ? int.Parse(hp[1]) : 80;
				}
				else if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
				{
					m_Error = "Could not resolve host: " + uri.Host;
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri.Uri);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage resp = await s_Http.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		void Wait() { WaitDone(); }
		internal bool WaitDone()
		{
			try { m_Task.Wait(TimeSpan.FromSeconds(20)); } catch (AggregateException) { }
			return m_Task.IsCompleted;
		}

		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes ?? new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				return new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF');
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				Wait();
				if (m_Bundle == null && m_Error == null && m_Bytes != null)
					m_Bundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).LocalPath : url));
				return m_Bundle;
			}
		}

		/// <summary>
		/// This does nothing here, unlike Unity, which stops the download and frees its data.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s ?? ""); }

		/// <summary>
		/// The cache is an in-memory dictionary keyed by url and version, so it is lost when the
		/// process ends, unlike Unity, which keeps downloaded bundles on disk.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = url + "#" + version;
			lock (s_Cache)
				if (s_Cache.TryGetValue(key, out byte[] cached)) return new WWW(url, cached);
			WWW w = new WWW(url);
			w.m_Task.ContinueWith(_ => { if (w.m_Error == null && w.m_Bytes != null) lock (s_Cache) s_Cache[key] = w.m_Bytes; });
			return w;
		}

		internal static bool ClearCache()
		{
			lock (s_Cache) s_Cache.Clear();
			return true;
		}
	}

	public static class Caching
	{
		public static bool CleanCache() { return WWW.ClearCache(); }
	}

	/// <summary>
	/// The bundle file is a placeholder (the engine's bundle format is not rebuilt): it holds no
	/// assets, so every asset asked of it is a blank placeholder named after it, as missing art is
	/// in Resources; a TextAsset, which would need real text, is not found.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly List<Object> m_Loaded = new List<Object>();
		bool m_Unloaded;

		internal AssetBundle(string name)
		{
			this.name = name;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			if (m_Unloaded) return null;
			T asset = Resources.Placeholder<T>(name);
			if (asset != null) m_Loaded.Add(asset);
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Unloaded = true;
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded) o.m_Destroyed = true;
			m_Loaded.Clear();
		}
	}
}
