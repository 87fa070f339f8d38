/*
 * Loads a scene bundle and a matching data bundle from StreamingAssets through Unity's versioned
 * bundle cache, keeps them in static fields, then starts loading a named level. All state is
 * static, and the component exists only to run the coroutine. Load<T> reads from the data bundle
 * once loading has finished, and StopApplication unloads both bundles and frees memory.
 */
using UnityEngine;
using System.Collections; 
using System.IO;
public class GM_BundleManager : MonoBehaviour {
    private static string s_PathPrefix = string.Empty;
    
    private static WWW s_WWWScene;
	private static WWW s_WWWData;
    private static WWW s_WWWPlay;

    private static AssetBundle s_BundleScene;
	private static AssetBundle s_BundleData;
    private static AssetBundle s_BundlePlay;

    private static GM_BundleManager s_Instance;
    public static GM_BundleManager GetInstance()
    {
        if (s_Instance == null)
            s_Instance = (new GameObject("GM_BundleManager")).AddComponent<GM_BundleManager>();
        
        return s_Instance;
    }

    public static void RunApplication(string bundlePath, string startLevel, int version)
    {
		GetInstance ().StartCoroutine (DownloadFromStreamingAssetsFolder (bundlePath, startLevel, version));
    }
    
    public static IEnumerator DownloadFromStreamingAssetsFolder(string bundlePath, string startLevelName, int version)
	{
		// For a bundlePath of "game", the two URLs end in "game.assetBundle" and
		// "gameDATA.assetBundle" under the StreamingAssets path. A cached copy is reused only when
		// its version matches.
		bundlePath = Path.Combine (Application.streamingAssetsPath, bundlePath);
		Debug.Log ("bundlePath = <" + bundlePath + ">");
		// 1) SceneBundle を streamingAssets から取得
		s_WWWScene = WWW.LoadFromCacheOrDownload(s_PathPrefix + bundlePath + ".assetBundle", version);
            
		yield return s_WWWScene;
		
		// 2) DataBundle を streamingAssets から取得
		s_WWWData = WWW.LoadFromCacheOrDownload(s_PathPrefix + bundlePath + "DATA.assetBundle", version);
            
		yield return s_WWWData;
		
		// 3) 取得した AssetBundle を退避
		s_BundleScene = s_WWWScene.assetBundle;
		s_BundleData = s_WWWData.assetBundle;

		// The level load is started but not awaited, so the coroutine ends here.
		Application.LoadLevelAsync (startLevelName);
    }

    public static void StopApplication()
    {
        // Unload(true) also destroys any objects already loaded from each bundle.
        if (s_BundleData != null)
            s_BundleData.Unload(true);
        if (s_BundleScene != null)
            s_BundleScene.Unload(true);
        if (s_WWWScene != null) { s_WWWScene.Dispose(); s_WWWScene = null; }
        if (s_WWWData != null) { s_WWWData.Dispose(); s_WWWData = null; }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Tries the full path first, then only the part after the last '/'. For example,
    /// "ui/icons/star" falls back to "star". Returns null if both attempts fail.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
		T ret = null;
		// Exceptions, such as the one thrown while s_BundleData is still null, are swallowed. The
		// method then falls back to the short name and returns null if that fails too.
		try
		{
			ret = s_BundleData.LoadAsset<T>(path);
		}
		catch( System.Exception )
		{

		}
		if( ret == null )
		{
			// With no '/', pos is -1 and Substring(0) keeps the whole path, so the retry repeats
			// the first lookup.
			int pos = path.LastIndexOf( '/' );
			path = path.Substring( pos + 1 );
			try
			{
				ret = s_BundleData.LoadAsset<T>(path);
			}
			catch( System.Exception )
			{
				Debug.Log( "unable to find " + path );
			}
		}

        return ret;
    }
}
