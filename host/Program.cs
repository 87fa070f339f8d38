// The start: runs the game on the stand-in engine from its first scene (or one framework component
// alone), one frame of 1/60 s at a time, with commands read as lines from standard input.
//   dotnet run --project host                  the game, from build index 0
//   dotnet run --project host -- <Component>   e.g. enteremailmodule, chocoPub_Norlatro, chocoPubDemoGUI, chocoBundleLoader
// Commands: tap <obj> | press <obj> | release [<obj>] | drag <from> <to> | click <GUI label> | type <text>
//           | enter | back | touches <n> | wait <seconds> | show [all] | call <Type.Method> [args] | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace LittleMarketHost
{
	public static class Program
	{
		static bool Done => Engine.QuitRequested || Scenes.LeftForOuterMenu;

		public static int Main(string[] args)
		{
			string first;
			if (args.Length > 0)
			{
				var type = Scenes.FindComponent(args[0]);
				if (type == null)
				{
					Console.Error.WriteLine("no component named " + args[0] + " in the LittleMarket assembly");
					return 2;
				}
				first = Scenes.InstallComponent(type);
				if (type == typeof(Dalberix.enteremailmodule))
					StartSignup();
				if (type == typeof(Dalberix.chocoPub_Norlatro))
					StartAdServer();
			}
			else
			{
				StartGame();
				first = null;
			}
			if (first != null)
			{
				Engine.LoadScene(first);
				Frames(2);
			}

			string line;
			while (!Done && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int sp = line.IndexOf(' ');
				string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
				if (cmd == "quit")
					break;
				try
				{
					Run(cmd, arg);
				}
				catch (Exception e)
				{
					Console.WriteLine("[host] " + cmd + " failed: " + e.Message);
				}
			}
			if (Engine.QuitRequested && !Scenes.LeftForOuterMenu)
				Console.WriteLine("[host] Application.Quit: end");
			return 0;
		}

		/// <summary>The game starts on its own: splash movie, then the menu (build index 2) and one more second.</summary>
		public static void StartGame()
		{
			Scenes.Install();
			Engine.LoadScene(Engine.Scenes[0]);
			for (int i = 0; i < 60 * 30 && !Done && Engine.Scenes.IndexOf(Engine.CurrentScene) < 2; i++)
				Engine.Frame();
			Frames(60);
		}

		/// <summary>
		/// The e-mail module's sign-up service and mailing list: the stand-in on 127.0.0.1, its hosts sent
		/// to it through WWW.HostMap, unless UNITY_HOST_MAP already maps them (then null).
		/// </summary>
		public static SignupServer StartSignup()
		{
			string[] hosts = { "www.publisher.example", "lists.example" };
			if (hosts.All(WWW.HostMap.ContainsKey))
				return null;
			var server = SignupServer.Start();
			foreach (string h in hosts)
				WWW.HostMap.TryAdd(h, server.Address);
			return server;
		}

		/// <summary>
		/// The Norlatro native ad's advert service: the stand-in on 127.0.0.1, its host sent to it through
		/// WWW.HostMap, unless UNITY_HOST_MAP already maps it (then null).
		/// </summary>
		public static AdServer StartAdServer()
		{
			if (WWW.HostMap.ContainsKey("api.adserver.example"))
				return null;
			var server = AdServer.Start();
			WWW.HostMap.TryAdd("api.adserver.example", server.Address);
			return server;
		}

		/// <summary>One input command (as typed after the prompt); tests can drive the game with it too.</summary>
		public static void Run(string cmd, string arg)
		{
			string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (cmd)
			{
			case "tap":
				if (ScreenPoint(arg, out var p))
				{
					Input.Press(p); Frames(1);
					Input.Release(); Frames(3);
				}
				break;
			case "press":
				if (ScreenPoint(arg, out p))
				{
					Input.Press(p); Frames(3);
				}
				break;
			case "release":
				if (arg.Length > 0 && ScreenPoint(arg, out p))
				{
					Input.Move(p); Frames(1);
				}
				Input.Release(); Frames(3);
				break;
			case "drag":
				if (a.Length == 2 && ScreenPoint(a[0], out var from) && ScreenPoint(a[1], out var to))
				{
					Input.Press(from); Frames(1);
					for (int i = 1; i <= 10; i++)
					{
						Input.Move(Vector3.Lerp(from, to, i / 10f)); Frames(1);
					}
					Input.Release(); Frames(3);
				}
				else if (a.Length != 2)
					Console.WriteLine("[host] usage: drag <from> <to>");
				break;
			case "click": GUI.Click(arg); Frames(3); break;
			case "type": TouchScreenKeyboard.Type(arg); Frames(3); break;
			case "enter": TouchScreenKeyboard.Submit(); Frames(3); break;
			case "back": Input.Key(KeyCode.Escape); Frames(3); break;
			case "touches": Input.SetTouches(int.Parse(arg)); Frames(3); break;
			case "wait":
				float s = float.Parse(arg, CultureInfo.InvariantCulture);
				for (int i = 0; i < (int)Math.Round(s * 60) && !Done; i++)
					Engine.Frame();
				break;
			case "show": Show(arg == "all"); break;
			case "call": Call(a); Frames(3); break;
			default: Console.WriteLine("[host] unknown command " + cmd); break;
			}
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n && !Done; i++)
				Engine.Frame();
		}

		/// <summary>
		/// `call Type.Method[<T>] args`: one public method of a project class (the game assembly), for the framework jobs that
		/// no scene or GUI of this game reaches (tags, input lock, video player...). An instance method runs on
		/// the scene's object of that type, else on its GetInstance(). Each argument (no spaces) is converted to
		/// the parameter's type: a GameObject or component by object name, a Color as "r,g,b", "" an empty string. Prints the result.
		/// </summary>
		static void Call(string[] a)
		{
			string[] n = a.Length > 0 ? a[0].Split('.', '<', '>') : new string[0];	// Type.Method or Type.Method<T>
			var type = n.Length > 1 ? typeof(LittleMarket_tools2).Assembly.GetTypes().FirstOrDefault(t => t.Name == n[0]) : null;
			var m = type?.GetMethods().FirstOrDefault(x => x.Name == n[1] && x.IsGenericMethod == n.Length > 2
				&& x.GetParameters().Count(p => !p.IsOptional) <= a.Length - 1 && x.GetParameters().Length >= a.Length - 1);
			if (m == null)
			{
				Console.WriteLine("[host] usage: call Type.Method[<T>] args (a public method of a project class)");
				return;
			}
			if (m.IsGenericMethod)
				m = m.MakeGenericMethod(new[] { type.Assembly, typeof(GameObject).Assembly }.SelectMany(x => x.GetTypes()).First(t => t.Name == n[2]));	// T may be an engine type
			var args = m.GetParameters().Select((p, i) => i + 1 >= a.Length ? p.DefaultValue : Arg(a[i + 1], p.ParameterType)).ToArray();
			object target = m.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type) ?? type.GetMethod("GetInstance")?.Invoke(null, null);
			object r;
			try { r = m.Invoke(target, args); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
			if (m.ReturnType != typeof(void))
				Console.WriteLine("[host] " + a[0] + " -> " + (r is UnityEngine.Object o ? o.name : r is UnityEngine.Object[] all ? string.Join(", ", all.Select(x => x.name)) : r ?? "null"));
		}

		static object Arg(string s, Type t)
		{
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				var go = GameObject.Find(s) ?? Engine.Objects().FirstOrDefault(o => o.name == s);
				return t == typeof(GameObject) ? go : go?.GetComponent(t);
			}
			if (t == typeof(Color))
			{
				var c = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				return new Color(c[0], c[1], c[2]);
			}
			if (s == "\"\"" && t == typeof(string))
				return "";
			return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		/// <summary>The screen point of a named object (an active one first), through the scene's camera.</summary>
		static bool ScreenPoint(string name, out Vector3 p)
		{
			p = default;
			var go = GameObject.Find(name) ?? Engine.Objects().FirstOrDefault(o => o.name == name);
			var cam = Camera.main ?? GameObject.Find("Camera")?.GetComponent<Camera>();
			if (go == null || cam == null)
			{
				Console.WriteLine(go == null ? "[host] no object " + name : "[host] no camera");
				return false;
			}
			p = cam.WorldToScreenPoint(go.transform.position);
			return true;
		}

		/// <summary>
		/// The scene and its visible objects (active, on screen, with an enabled renderer, not fully
		/// transparent), or with "show all" every object with a renderer; then the GUI of the last pass.
		/// </summary>
		static void Show(bool all)
		{
			Console.WriteLine("scene " + Engine.CurrentScene);
			foreach (var go in Engine.Objects())
			{
				var r = go.GetComponent<Renderer>();
				var sprite = go.GetComponent<tk2dBaseSprite>();
				var mesh = go.GetComponent<tk2dTextMesh>();
				var pos = go.transform.position;
				if (r == null || (!all && (!go.activeInHierarchy || !r.enabled || sprite?.color.a <= 0 || mesh?.color.a <= 0
					|| Math.Abs(pos.x) > 1.5f || Math.Abs(pos.y) > 1.1f)))
					continue;
				string text = mesh?.CommittedText ?? go.GetComponent<TMPro.TextMeshPro>()?.text;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.00}, {2:0.00}){3}{4}", go.name, pos.x, pos.y,
					sprite?.CurrentSprite != null ? " sprite=" + sprite.CurrentSprite : "",
					text != null ? " text=\"" + text.Replace("\n", "\\n") + "\"" : ""));
			}
			foreach (var label in GUI.Labels)
				Console.WriteLine("  [gui label] " + label);
			foreach (var button in GUI.Buttons)
				Console.WriteLine("  [gui button] " + button);
		}
	}
}
