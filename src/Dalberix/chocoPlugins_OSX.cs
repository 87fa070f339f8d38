/*
 * macOS implementation of IChocoPlugins. Links, social profiles and the store open in the default
 * browser through Application.OpenURL; ShowWebView, CloseWebView and ShowGUI only set the flags
 * below, and the remaining members do nothing or return fixed values.
 */
using UnityEngine;

namespace Dalberix {
public class chocoPlugins_OSX : IChocoPlugins {

	// No native layer here: the overlay GUI and web view flags are kept in this object.
	bool m_bShowGUI = true;
	bool m_bWebViewDisplayed = false;
	
	public void Init()
    {
    }
    public void RegisterListener( string name )
    {
    }
	
    public void SetCloseWebViewOnTouch(bool bEnable)
    {
    }

    public void EnableChildSecurity(bool bEnable)
    {
    }
    
    public void SetWebViewRectInPixels(Rect rect)
    {
    }
    
    public void PreloadURL(string url,string username,string password)
    {
    }
    
    public void OpenURL(string url,string username,string password)
    {
        // Credentials are ignored; only the URL is handed to the system.
        Application.OpenURL(url);
    }
    
    public void OpenHtml(string html)
    {
    }
    
    public void OpenFacebook(string username)
    {
        // The username is appended as given, without escaping.
        Application.OpenURL("http://facebook.com/profile.php?id="+username);
    }
    
    public void OpenTwitter(string username)
    {
        Application.OpenURL("https://twitter.com/#!/"+username);
    }
    
    public void OpenGooglePlus(string username)
    {
        Application.OpenURL("https://plus.google.com/"+username);
    }
    
    public void OpenStore(string appId,string packageName)
    {
		// The link is always the App Store one, built from appId.
		string market = chocoProjectPrefs.GetString (eCHOCO_PREF.MARKET);
		string link = string.Empty;
		// Apple appstore
		link = "http://itunes.apple.com/app/id"+appId+"?mt=8";

        if( link != string.Empty)
        {
            Application.OpenURL(link);
        }
	}

    public void SendMail(string cTosList, string cCCsList, string cBody, string cSubject, string cFilePath)
    {
    }
    
    public bool Unzip(string filename)
    {
        return false;
    }

    public void ShowWebView()
    {
        // Nothing is drawn; the flag alone makes isWebViewDisplayed and isSystemBusy report true,
        // so chocoLockInput treats input as locked until CloseWebView.
        m_bWebViewDisplayed = true;
    }

    public void CloseWebView()
    {
        m_bWebViewDisplayed = false;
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
    
    public ulong GetFreeSpace()
    {
        // Always reports zero bytes free.
        return 0;
	}

	public void Ping(string ipAddr)
	{
	}

	public void PrefetchInterstitial(string appId,string udid,string tag, bool bLite)
	{
    }
    
    public void DisplayInterstitial()
    {
    }
    
	public bool HasStoreAccount()
	{
		return false;
	}
	
	public string GetNetworkOperatorName()
	{
		return string.Empty;
    }

	public void ShowToast(string msg)
	{
	}

	public void ShowGUI(bool bShow)
	{
		m_bShowGUI = bShow;
	}

	public bool shouldHideGUI()
	{
		// False until ShowGUI(false) is called, since m_bShowGUI starts true.
		return !m_bShowGUI;
	}

	public bool isWebViewDisplayed()
	{
		return m_bWebViewDisplayed;
	}

	public bool isSystemBusy()
	{
		// The only screen of its own this side has is the web view.
		return m_bWebViewDisplayed;
	}
}
}
