// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): a plain Android device
// that logs each call as `[android] Class.method(args)` and answers the calls the scripts make
// the way a device would; any other call answers default(T).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;

		static readonly Dictionary<string, Func<object[], object>> s_Answers = new Dictionary<string, Func<object[], object>>
		{
			// space left on the volume that holds the app's data
			{ "DiskUtils_getFreeSpace", a => FreeSpace() },
			// a Wi-Fi tablet: no SIM, so no operator
			{ "getNetworkOperatorName", a => "" },
			// the device is signed in to its store
			{ "haveAccount", a => true },
			// AAC audio decoding is on every Android device
			{ "SupportMimeType", a => a.Length > 0 && "audio/mp4a-latm".Equals(a[0]) },
			{ "Unzip", a => Unzip(a[0] as string, a[1] as string) },
			{ "currentActivity", a => new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", false) },
			{ "getContentResolver", a => new AndroidJavaObject("android.content.ContentResolver", false) },
			{ "getString", a => a.Length > 1 && "android_id".Equals(a[1]) ? SystemInfo.deviceUniqueIdentifier.Substring(0, 16) : null },
			// the video activity: PlayVideo(url, isAsset, startSeconds, timeout) covers the game until the back key closes it
			{ "RegisterGameObject", a => s_VideoTarget = a[0] as string },
			{ "PlayVideo", a => { s_VideoStart = Convert.ToInt64(a[2]) - Time.time; return s_VideoOpen = true; } },
		};

		static string s_VideoTarget;
		static float s_VideoStart;
		static bool s_VideoOpen;

		/// <summary>
		/// The back key while a video plays closes the video activity, not the game: the Java side sends
		/// ClosePlayer with the whole seconds reached to the GameObject it was given (Input asks).
		/// </summary>
		internal static bool BackKey()
		{
			if (!s_VideoOpen) return false;
			s_VideoOpen = false;
			string seconds = ((long)(s_VideoStart + Time.time)).ToString();
			Engine.Log("[android] video closed at " + seconds + " s");
			GameObject.Find(s_VideoTarget)?.SendMessage("ClosePlayer", seconds);
			return true;
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Class = className;
			if (!(this is AndroidJavaClass)) Log("<init>", args);
		}
		// an object the device hands back
		AndroidJavaObject(string className, bool log) { m_Class = className; }
		public override string ToString() { return m_Class; }

		static long FreeSpace()
		{
			try
			{
				string dir = Application.persistentDataPath;
				Directory.CreateDirectory(dir);
				return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(dir))).AvailableFreeSpace;
			}
			catch (Exception) { return 0; }
		}

		static bool Unzip(string dir, string file)
		{
			try
			{
				ZipFile.ExtractToDirectory(Path.Combine(dir, file), dir, true);
				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>The last calls made (oldest first, at most 1000).</summary>
		public static readonly List<string> Calls = new List<string>();

		static readonly HashSet<string> s_Asked = new HashSet<string>();

		// A call that changes something is logged each time; a query (a call that answers, often a poll each
		// frame) only the first time it is asked. Every call is recorded.
		void Log(string method, object[] args, bool query = false)
		{
			string list = args == null ? "" : string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : Convert.ToString(a)));
			string call = m_Class.Substring(m_Class.LastIndexOf('.') + 1) + "." + method + "(" + list + ")";
			if (!query || s_Asked.Add(call)) Engine.Log("[android] " + call);
			Calls.Add(call);
			if (Calls.Count > 1000) Calls.RemoveAt(0);
		}

		T Answer<T>(string method, object[] args, bool query = true)
		{
			Log(method, args, query);
			if (!s_Answers.TryGetValue(method, out var f)) return default(T);
			object v = f(args ?? new object[0]);
			return v is T t ? t : default(T);
		}

		public void Call(string methodName, params object[] args) { Answer<object>(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, args, false); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, null); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
