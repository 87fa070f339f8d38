using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using LittleMarketHost;
using UnityEngine;
using Xunit;

/// <summary>Drives the game as the host does: a fresh start with its own save folder, then the host's commands.</summary>
static class Play
{
	/// <summary>Starts the game from its first scene; with no folder given, on a first launch (no save yet).</summary>
	public static string Start(string saves = null)
	{
		Engine.Reset();
		Application.persistentDataPath = saves ?? Directory.CreateTempSubdirectory("littlemarket").FullName;
		Program.StartGame();
		return Application.persistentDataPath;
	}

	/// <summary>One command line as typed into the host, e.g. "tap options_little".</summary>
	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			int sp = line.IndexOf(' ');
			Program.Run(sp < 0 ? line : line.Substring(0, sp), sp < 0 ? "" : line.Substring(sp + 1));
		}
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<tk2dTextMesh>().CommittedText;
	}

	/// <summary>The coroutines still running, by their outer method (read from the engine's private list).</summary>
	public static string[] Running()
	{
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		var running = (IEnumerable)typeof(Engine).GetField("s_Coroutines", Hidden).GetValue(null);
		return running.Cast<object>().Select(c => ((IEnumerable)c.GetType().GetField("m_Stack", Hidden).GetValue(c)).Cast<object>().Last().GetType().Name).ToArray();
	}

	public static void NoErrors()
	{
		Assert.Empty(Engine.Errors);
	}
}
