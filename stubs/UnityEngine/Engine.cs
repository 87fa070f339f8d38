// Stand-in for Unity's player loop (the host-facing Engine class), Time, coroutines and their yield
// instructions, Application (scene loading, URLs, paths, language) and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<string> Scenes = new List<string>();
		public static Action<string> SceneBuilder;
		public static string CurrentScene;
		public static bool QuitRequested;
		/// <summary>Exceptions thrown by scripts (each is also logged, as Unity logs and carries on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static bool s_Loading;
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;

		public static void Log(string line) { Console.Out.WriteLine(line); }

		public static IEnumerable<GameObject> Objects() { return Live(); }
		internal static IEnumerable<GameObject> Live() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }

		// ---- the frame ----
		public static void Frame()
		{
			// Frame calls Start, Update and OnGUI only, so LateUpdate and FixedUpdate never run,
			// unlike Unity's player loop.
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_Awoken) Awake(mb);
				if (mb.m_Started || !mb.enabled || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
				mb.m_Started = true;
				if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			RunCoroutines();
			GUI.BeginPass();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnGUI");
			GUI.EndPass();
			FlushDestroys();
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene;
				AsyncOperation op = s_PendingOp;
				s_PendingScene = null; s_PendingOp = null;
				LoadScene(scene);
				if (op != null) op.isDone = true;
			}
			Time.frameCount++;
			Time.time += Time.deltaTime;
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return s_Objects.Where(g => !g.m_Destroyed && g.activeInHierarchy)
				.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
		}

		// ---- scenes ----
		public static void LoadScene(string name)
		{
			// With Scenes empty every name loads, unlike Unity, which refuses any scene missing
			// from the build settings.
			if (Scenes != null && Scenes.Count > 0 && !Scenes.Contains(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.m_DontDestroy)) Destroy(g);
			FlushDestroys();
			CurrentScene = name;
			// as in a scene file, every object exists before the first Awake
			s_Loading = true;
			// Objects come from the host's SceneBuilder callback instead of a scene file; with no
			// callback set, the scene loads empty.
			try { SceneBuilder?.Invoke(name); }
			finally
			{
				s_Loading = false;
				foreach (GameObject g in Live().Where(g => g.activeInHierarchy))
					foreach (Component c in g.m_Components.ToList())
						if (!c.m_Awoken && !c.m_Destroyed && g.activeInHierarchy) Awake(c);
			}
			Log("[scene] loaded " + name);
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_PendingScene = name;
			s_PendingOp = op;
		}

		public static void Reset()
		{
			foreach (GameObject g in Live()) Destroy(g);
			FlushDestroys();
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_PendingScene = null; s_PendingOp = null;
			CurrentScene = null;
			QuitRequested = false;
			Errors.Clear();
			Time.time = 0; Time.frameCount = 0;
			Input.Clear();
			GUI.Clear();
			TouchScreenKeyboard.Clear();
			PlayerPrefs.Forget();
			AndroidJavaObject.Calls.Clear();
		}

		// ---- components and messages ----
		internal static void Added(Component c)
		{
			if (!s_Loading && c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void AwakeTree(GameObject g)
		{
			if (s_Loading) return;
			foreach (Component c in g.GetComponentsInChildren<Component>(false))
				if (!c.m_Awoken) Awake(c);
		}

		static void Awake(Component c)
		{
			c.m_Awoken = true;
			if (c is MonoBehaviour mb) Call(mb, "Awake");
		}

		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return s_Methods[(type, name)] = found;
		}

		static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			return m == null || m.GetParameters().Length != 0 ? null : Invoke(mb, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Log("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject g in Live().Where(g => g.activeInHierarchy))
			{
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.m_Components.ToList())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- destroy / instantiate ----
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject g)
				foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) Mark(t.gameObject);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else Mark(obj);
		}

		static void Mark(Object obj)
		{
			obj.m_Destroyed = true;
			s_PendingDestroy.Add(obj);
			if (obj is GameObject g)
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
		}

		static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				List<Object> list = s_PendingDestroy.ToList();
				s_PendingDestroy.Clear();
				foreach (Object obj in list)
				{
					if (obj is GameObject g)
					{
						foreach (Component c in g.m_Components.ToList())
							if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
						Transform p = g.transform.parent;
						if (p != null && !p.gameObject.m_Destroyed) p.m_Children.Remove(g.transform);
						s_Objects.Remove(g);
					}
					else if (obj is Component c)
					{
						if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
						c.gameObject.m_Components.Remove(c);
					}
				}
			}
		}

		internal static Object Instantiate(Object original)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Instantiate(comp.gameObject);
				return copy.m_Components[comp.gameObject.m_Components.IndexOf(comp)];
			}
			if (!(original is GameObject go))
			{
				Object o = original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(go, null, map);
			root.name = go.name + "(Clone)";
			root.transform.position = go.transform.position;
			root.transform.rotation = go.transform.rotation;
			root.transform.localScale = go.transform.lossyScale;
			foreach (Object copy in map.Values.ToList())
				if (copy is Component c && !(c is Transform)) Remap(c, map);
			List<Component> all = root.GetComponentsInChildren<Component>(true).ToList();
			foreach (Component c in all) Added(c);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name) { tag = src.tag };
			dst.m_Active = src.m_Active;
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform t = dst.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.m_GameObject = dst;
				copy.m_Awoken = copy.m_Started = false;
				dst.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children.ToList())
				if (!child.gameObject.m_Destroyed) CopyTree(child.gameObject, t, map);
			return dst;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						if (a.Rank == 1)
							for (int i = 0; i < copy.Length; i++)
								if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < copy.Count; i++)
							if (copy[i] is Object e && map.TryGetValue(e, out Object ne)) copy[i] = ne;
						f.SetValue(c, copy);
					}
				}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			Step(co);
			if (!co.m_Done) s_Coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(GameObject g)
		{
			foreach (Coroutine co in s_Coroutines.Where(c => (object)c.m_Owner.m_GameObject == g)) co.m_Done = true;
			foreach (Transform t in g.transform.m_Children) StopCoroutines(t.gameObject);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == (object)owner)) co.m_Done = true;
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToList())
			{
				if (co.m_Done) continue;
				if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (co.m_LastStep != Time.frameCount && Ready(co.m_Wait, co.m_ResumeAt)) Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static bool Ready(object wait, float resumeAt)
		{
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
				case Coroutine c: return c.m_Done;
				case WWW w: return w.WaitDone(); // a download ends within the frame that waits for it (bounded by its timeout)
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void Step(Coroutine co)
		{
			co.m_LastStep = Time.frameCount;
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.m_Done = true; return; }
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				if (y is WaitForSeconds ws) co.m_ResumeAt = Time.time + ws.m_Seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Always 1/60 s, unlike Unity's measured frame time, so Run(1f) rounds 60.0 to exactly 60
		/// frames and Time.time grows by 1/60 on each Frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeAt;
		internal bool m_Done;
		internal int m_LastStep = -1;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		static string s_PersistentDataPath;

		/// <summary>
		/// Always Android, whatever the host runs on, while Unity reports the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Stored only: Frame and Run ignore it, while Unity uses it to pace frames.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Parsed from the UNITY_SYSTEM_LANGUAGE environment variable with case ignored, so
				// "german" gives German, and an unset or unknown name gives English; Unity asks
				// the operating system instead. A numeric string also parses, even one outside the
				// enum.
				string env = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
				return Enum.TryParse(env, true, out SystemLanguage lang) ? lang : SystemLanguage.English;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					// Comes from UNITY_PERSISTENT_DATA_PATH, or else a hidden folder in the user's
					// home, and is read once and then cached; Unity's property has no setter.
					string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".littlemarket");
				}
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		public static void LoadLevel(int index) { LoadLevel(SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(SceneName(index)); }
		static string SceneName(int index)
		{
			return Engine.Scenes != null && index >= 0 && index < Engine.Scenes.Count ? Engine.Scenes[index] : "#" + index;
		}

		/// <summary>
		/// Only logs; unlike Unity, no URL is opened.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("[url] open " + url); }
		public static void Quit()
		{
			// Only raises a flag the host can poll, and logs; unlike Unity's player, nothing stops
			// and frames keep running.
			Engine.QuitRequested = true;
			Engine.Log("[app] quit");
		}
	}

	public static class Debug
	{
		/// <summary>
		/// All three write a plain line to standard output, with a Warning: or Error: prefix and no
		/// stack trace, unlike Unity's console.
		/// </summary>
		public static void Log(object message) { Engine.Log(Convert.ToString(message)); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}
}
