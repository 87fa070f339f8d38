/*
 * Clears the bundle cache, reads the bundle name and first scene from app.json in StreamingAssets,
 * and shows a launch button that passes them to GM_BundleManager with version 0.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using MiniJSON;
using System.Collections.Generic;

public class chocoBundleLoader : MonoBehaviour {
	private string m_Bundle;
	private string m_Level;
	private bool m_bLaunch;
	// Use this for initialization
	void Start () {
		// Launch always uses version 0, so clearing the cache first keeps an older copy cached
		// under that version from being reused.
		Caching.CleanCache ();
		StartCoroutine (DownloadFromStreamingAssetsFolder());
	}
	
	void OnGUI () {
		GUILayout.BeginArea (new Rect (0, 0, Screen.width/2, Screen.height));
		if (m_bLaunch) {
			GUILayout.Label ("Starting...", GUILayout.Height (300));
		} else
		if (m_Level == null) {
			GUILayout.Label ("Loading...");
		} else 
		if (GUILayout.Button ("launch", GUILayout.Height (300))) {
				m_bLaunch = true;
				GM_BundleManager.RunApplication (m_Bundle, m_Level, 0);
		}
		GUILayout.EndArea ();
	}
	public IEnumerator DownloadFromStreamingAssetsFolder()
	{
		string appJsonPath = Path.Combine (Application.streamingAssetsPath, "app.json");
		Debug.Log ("Load app json at \n" + appJsonPath + "\n");
		WWW www = new WWW (appJsonPath);
		yield return www;
		Debug.Log ("Json=" + www.text + "\nErr=" + www.error);
		Dictionary<string, object> dicJson = Json.Deserialize (www.text) as Dictionary<string, object>;
		m_Bundle = dicJson ["bundlename"] as string;
		m_Level = dicJson ["firstscene"] as string;
	}
}
