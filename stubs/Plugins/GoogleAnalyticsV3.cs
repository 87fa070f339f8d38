// Stand-in for Google Analytics for Unity (GoogleAnalyticsV3): keeps its settings and records and
// logs each event instead of sending it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public enum DebugMode
	{
		ERROR,
		WARNING,
		INFO,
		VERBOSE,
	}

	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;
	public bool sendLaunchEvent;
	public DebugMode logLevel = DebugMode.WARNING;

	/// <summary>
	/// Events logged so far, as "category/action/label/value".
	/// </summary>
	public List<string> Events = new List<string>();

	public void LogEvent(string category, string action, string label, long value)
	{
		string line = category + "/" + action + "/" + label + "/" + value;
		Events.Add(line);
		Debug.Log("[analytics] " + line);
	}
}
