/*
 * Android implementation of IChocoPlugins that forwards most calls as static calls on one Java
 * class through AndroidJavaClass. Init must run first, since every bridged method uses the class
 * handle it creates. Several members do nothing or return fixed values, and the store page opens
 * through Application.OpenURL rather than the bridge.
 */
using UnityEngine;

namespace Dalberix {
public class chocoPlugins_Android : IChocoPlugins {

    /// <summary>
    /// Handle to the Java class; set only by Init.
    /// </summary>
    AndroidJavaClass jChocoWebView;
	
	public void Init()
	{
        jChocoWebView = new AndroidJavaClass("com.dalberix.chocoUnityPlayerActivity");
        if(jChocoWebView == null)
        {
			UnityEngine.Debug.Log("ChocoPlugin Not Found");
        }
    }

    enum eMarket
    {
      GooglePlay,
      Amazon, 
      Kurio,
      Samsung  
    }
    public void SetCloseWebViewOnTouch(bool bEnable)
    {
        jChocoWebView.CallStatic("setCloseWebViewOnTouch", bEnable);
	}

    public void EnableChildSecurity(bool bEnable)
    {
    }
	
    public void SetWebViewRectInPixels(Rect rect)
    {
		// Rect components are truncated to whole pixels before crossing to Java.
		jChocoWebView.CallStatic("SetWebViewRect", (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
	}

    public void RegisterListener( string name )
    {
		jChocoWebView.CallStatic("registerUnityListener", name);
    }
	
    // username and password are not passed on to the Java web view.
    public void PreloadURL(string url,string username,string password)
    {
		jChocoWebView.CallStatic("preloadURL", url);
	}
	
    public void OpenURL(string url,string username,string password)
    {
        // As with PreloadURL, only the URL crosses to Java.
        jChocoWebView.CallStatic("openURL", url);
	}
	
    public void OpenHtml(string html)
    {
		jChocoWebView.CallStatic("openHTML", html);
	}
	
    public void OpenFacebook(string username)
    {
        jChocoWebView.CallStatic("openFacebook", username);
	}
	
    public void OpenTwitter(string username)
    {
        jChocoWebView.CallStatic("openTwitter", username);
	}
	
    public void OpenGooglePlus(string username)
    {
        jChocoWebView.CallStatic("openGooglePlus", username);
	}
	
    public void OpenStore(string appId,string packageName)
    {
        // Only packageName goes into the store link; appId is not used.
        Application.OpenURL("market://details?id="+packageName); 
	}

    public void SendMail(string cTosList, string cCCsList, string cBody, string cSubject, string cFilePath)
    {
        jChocoWebView.CallStatic("sendMail", cTosList, cCCsList, cBody, cSubject, cFilePath);        
    }

    public bool Unzip(string filename)
    {
        // The Java side receives the persistent data folder, with a trailing slash, and the file
        // name as separate arguments.
        return jChocoWebView.CallStatic<bool>("Unzip", Application.persistentDataPath + "/", filename);
    }

    public void ShowWebView()
    {
        jChocoWebView.CallStatic("displayWebView");
    }

    public void CloseWebView()
    {
        jChocoWebView.CallStatic("closeWebView");
    }

    public void GoBack()
    {
    }

    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public bool IsVideoPlaying()
    {
        return false;
    }

	public void Ping(string ipAddr)
	{
	}

	public void PrefetchInterstitial(string appId,string udid,string tag, bool bLite)
	{
		// The market string comes from project prefs, and bLite is passed as "1" or "0".
		jChocoWebView.CallStatic("fetchInterstitial", appId, udid,chocoProjectPrefs.GetString(eCHOCO_PREF.MARKET),tag,(bLite)?"1":"0");
    }

    public void DisplayInterstitial()
    {
		jChocoWebView.CallStatic("showInterstitial");
    }

    public ulong GetFreeSpace()
    {
        // The long returned by Java is cast to ulong.
        return (ulong)jChocoWebView.CallStatic<long>("DiskUtils_getFreeSpace", true);
	}

	public bool HasStoreAccount()
	{
		return jChocoWebView.CallStatic<bool>("haveAccount");
	}

	public string GetNetworkOperatorName()
	{
		return jChocoWebView.CallStatic<string>("getNetworkOperatorName");
	}
    
    public void openVideo(string videoLink)
    {
        jChocoWebView.CallStatic("openVideo", videoLink);
    }
	// ---------------------------------------------------------
	// ---------------------------------------------------------
	public void ShowToast(string msg)
	{
		jChocoWebView.CallStatic("showToast", msg);
	}

	public void ShowGUI(bool bShow)
	{
		jChocoWebView.CallStatic("showGUI", bShow);
	}

	public bool shouldHideGUI()
	{
		return jChocoWebView.CallStatic<bool>("shouldHideGUI");
	}

	public bool isWebViewDisplayed()
	{
		// chocoLockInput reads this to treat input as locked while the web view is shown.
		return jChocoWebView.CallStatic<bool>("isWebViewDisplayed");
	}

	public bool isSystemBusy()
	{
		return jChocoWebView.CallStatic<bool>("isSystemBusy");
	}
}
}
