// Stand-in for Unity's assets and services: Resources, TextAsset, textures, AudioClip/AudioSource,
// Animation, Renderer/Material/Shader/Mesh, PlayerPrefs (a file under persistentDataPath),
// SystemInfo, QualitySettings, Analytics, PropertyAttribute, UIVertex and the UnityEngine.UI namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public class Texture : Object
	{
		// placeholders have no pixels; a nominal size keeps layout maths finite
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }

	public class RenderTexture : Texture
	{
		public bool generateMips { get; set; }
		public bool useMipMap { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width; this.height = height; this.depth = depth; this.format = format;
		}
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		// Resources/<path>.<any extension>; the exact file name is also accepted.
		static TextAsset LoadText(string path)
		{
			string full = Path.Combine(Root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir).OrderBy(f => f)
				.FirstOrDefault(f => Path.GetFileName(f).StartsWith(file + ".", StringComparison.Ordinal) && !f.EndsWith(".meta"));
			if (found == null && File.Exists(full)) found = full;
			if (found == null) return null;
			byte[] b = File.ReadAllBytes(found);
			return new TextAsset { name = file, text = new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF') };
		}

		internal static T Placeholder<T>(string path) where T : Object { return (T)Placeholder(typeof(T), path); }
		internal static Object Placeholder(Type type, string path)
		{
			if (type == typeof(TextAsset) || type == typeof(Object) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)
				|| type == typeof(GameObject) || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}

		/// <summary>
		/// Without a type this stub only returns a TextAsset or null, unlike Unity, which returns
		/// whatever asset is stored at the path.
		/// </summary>
		public static Object Load(string path) { return LoadText(path); }
		public static Object Load(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(TextAsset))) { TextAsset t = LoadText(path); if (t != null || type == typeof(TextAsset)) return t; }
			return Placeholder(type, path);
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// This does nothing in this stub, unlike Unity, which frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// The operation is already done when it is returned, unlike Unity, where it completes
		/// later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 0.5f;
	}

	public class AudioSource : Behaviour
	{
		float m_End = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return clip != null && (m_End == float.PositiveInfinity || Time.time < m_End); } }

		public void Play()
		{
			if (clip == null) return;
			m_End = loop ? float.PositiveInfinity : Time.time + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			Engine.Log("[audio] play " + clip.name);
		}
		public void Stop()
		{
			if (isPlaying) Engine.Log("[audio] stop " + clip.name);
			m_End = -1;
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false when a
		/// non-looping clip finishes.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Material(Shader shader) { name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			color = source.color; name = source.name;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}
		public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float v) ? v : 0f; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return m_Textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Material m_Shared, m_Own;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// This is only enabled plus active-in-hierarchy, unlike Unity, where isVisible means some
		/// camera renders the object.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Own = null; } }
		// as in Unity, the first use of material gives this renderer its own copy
		public Material material
		{
			get
			{
				if (m_Own == null) m_Shared = m_Own = m_Shared != null ? new Material(m_Shared) : new Material((Shader)null);
				return m_Own;
			}
			set { m_Shared = m_Own = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		/// <summary>
		/// This does nothing here, unlike Unity, which computes normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_File;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// values are kept as "i:<int>", "f:<float>" or "s:<string>"
		static Dictionary<string, string> Values
		{
			get
			{
				string file = FilePath;
				if (s_Values == null || s_File != file)
				{
					s_File = file;
					s_Values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
		}

		static string Get(string key, char type)
		{
			return Values.TryGetValue(key, out string v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;
		}
		/// <summary>
		/// Every set writes the file at once, unlike Unity, which writes the prefs on Save or on
		/// quit.
		/// </summary>
		static void Set(string key, char type, string value) { Values[key] = type + ":" + value; Write(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		internal static void Forget() { s_Values = null; s_File = null; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed strings here, unlike Unity, which reports the device it runs on.
		/// </summary>
		public static string deviceModel { get { return "Generic Android Tablet"; } }
		public static string operatingSystem { get { return "Android OS 6.0.1 / API-23"; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
	}

	public class PropertyAttribute : Attribute
	{
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics
	{
		/// <summary>
		/// This only logs and always answers Ok, unlike Unity, which sends the event and can return
		/// other results.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Engine.Log("[analytics] " + customEventName + data);
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.UI
{
	// the scripts only import this namespace
	internal static class Namespace { }
}
