// Stand-in for the UniWebView plug-in: a web view that loads its url through the engine's WWW and
// raises OnLoadComplete a frame or more later, shows and hides (logged), and takes messages from the
// page the way the native side sends them (SendMessage "ReceivedMessage" / "WebViewShouldClose").
// While shown it covers the screen less its insets: a tap there is a tap on the page's ad, which the
// page reports as Norlatro's "AdClicked", and the Android back key asks it to close.
using System.Collections;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

	public string url;

	bool m_Shown;
	UniWebViewEdgeInsets m_Insets;

	public void Load()
	{
		StopAllCoroutines();
		Debug.Log("[webview] load " + url);
		StartCoroutine(LoadPage(url));
	}

	IEnumerator LoadPage(string pageUrl)
	{
		if (string.IsNullOrEmpty(pageUrl))
		{
			yield return null;
			if (OnLoadComplete != null)
				OnLoadComplete(this, false, "no url");
			yield break;
		}
		WWW page = new WWW(pageUrl);
		yield return page;
		string error = page.error;
		Debug.Log("[webview] loaded " + pageUrl + (string.IsNullOrEmpty(error) ? "" : " error: " + error));
		if (OnLoadComplete != null)
			OnLoadComplete(this, string.IsNullOrEmpty(error), error);
	}

	public void Stop()
	{
		StopAllCoroutines();
		Debug.Log("[webview] stop");
	}

	public void Show()
	{
		UniWebViewOrientation orientation = Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait;
		UniWebViewEdgeInsets insets = InsetsForScreenOreitation != null ? InsetsForScreenOreitation(this, orientation) : null;
		Debug.Log("[webview] show " + url + (insets == null ? "" : " insets " + insets.top + "," + insets.left + "," + insets.bottom + "," + insets.right));
		m_Insets = insets ?? new UniWebViewEdgeInsets(0, 0, 0, 0);
		m_Shown = true;
	}

	public void Hide()
	{
		Debug.Log("[webview] hide");
		m_Shown = false;
	}

	void Update()
	{
		if (!m_Shown)
			return;
		Vector3 p = Input.mousePosition;
		if (Input.GetKeyUp(KeyCode.Escape))
			WebViewShouldClose();
		else if (Input.GetMouseButtonUp(0) && p.x >= m_Insets.left && p.x < Screen.width - m_Insets.right && p.y >= m_Insets.bottom && p.y < Screen.height - m_Insets.top)
			SendMessage("AdClicked", url);
	}

	public void SetTransparentBackground(bool transparent = true)
	{
	}

	public void SetUseWideViewPort(bool use)
	{
	}

	/// <summary>
	/// The page sent a "scheme://path?args" message.
	/// </summary>
	void ReceivedMessage(string rawMessage)
	{
		if (OnReceivedMessage != null)
			OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}

	/// <summary>
	/// The user pressed back on the web view: it closes unless a handler answers false.
	/// </summary>
	void WebViewShouldClose()
	{
		bool close = OnWebViewShouldClose == null || OnWebViewShouldClose(this);
		if (close)
			Hide();
	}
}

public static class UniWebViewPlugin
{
	public static int GetPixelRatio()
	{
		return 1;
	}
}
