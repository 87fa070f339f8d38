using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;


public class Norlatro {
  public delegate void CallbackOnLoad(bool success, string error);
  public delegate void CallbackOnClick();
  public delegate void CallbackOnClose();

  private static string apiUrl = "https://api.adserver.example/advertising/services.getadvert/";
  public static float TIME_OUT_DELAY = 5.0f;

  private static string apiKey, userId;
  private static Dictionary<string, string> extendedData;
  private static bool loadCompleted = false;

  private static Helper monoBehaviour;
  private static GameObject webviewGameObject;
  private static NorlatroWebView webview;

  private static int windowWidthPortrait, windowHeightPortrait;

  private static CallbackOnLoad callbackOnLoad = null;
  private static CallbackOnClick callbackOnClick = null;
  private static CallbackOnClose callbackOnClose = null;

  private class Campaign {
    public string ID;
    public string url;
    public string statusMessage;
    public int statusCode, type, width, height;

    public static Campaign CreateFromJson(string json) {
      Campaign campaign = new Campaign();

      Dictionary<string, object> response = Json.Deserialize(json) as Dictionary<string, object>;
      if (response == null) {
        if (callbackOnLoad != null)
          callbackOnLoad(false, "couldn't parse json.");
        return null;
      } else if (!response.ContainsKey("StatusCode")) {
        if (callbackOnLoad != null)
          callbackOnLoad(false, "couldn't parse json: missing required element StatusCode");
        return null;
      }

      campaign.statusCode = Utils.ToInt(response["StatusCode"].ToString());
      campaign.statusMessage = response["StatusMessage"].ToString();
      campaign.width = 480;
      campaign.height = 480;

      if (campaign.isAvailable()) {
        Dictionary<string, object> resp = response["Response"] as Dictionary<string, object>;
        campaign.ID = resp["CampaignId"].ToString();
        campaign.url = String.Format("{0}", resp["CampaignData"].ToString()).Replace("\"", string.Empty).Trim();
        campaign.type = Utils.ToInt(resp["CampaignType"].ToString());

        // Parse the given width and height. Otherwise, default it to 480x480.
        if(resp.ContainsKey("Window")) {
          Dictionary<string, object> window = resp["Window"] as Dictionary<string, object>;
          if(window != null) {
            if(window.ContainsKey("Width"))
              campaign.width = Utils.ToInt(window["Width"].ToString());
            if(window.ContainsKey("Height"))
              campaign.height = Utils.ToInt(window["Height"].ToString());
          }
        }
      }

      return campaign;
    }

    public bool isAvailable() {
      return statusCode == 0;
    }
  }


	/*
	 * SET-UP
   */

  public static void Init(string apiKey_, string userId_) {
    apiKey = apiKey_;
    userId = userId_;
    extendedData = new Dictionary<string, string>();
    SetDefaultExtendedData();

    if (webviewGameObject != null)
      UnityEngine.Object.Destroy(webviewGameObject); // cancel previously async instancied ad

    webviewGameObject = new GameObject("webview");
    UnityEngine.Object.DontDestroyOnLoad(webviewGameObject);
    monoBehaviour = webviewGameObject.AddComponent<Helper>();
		SetupWebview();
  }

  public static void SetDefaultExtendedData() {
    if (!extendedData.ContainsKey("screenWidth")) {
      extendedData.Add("screenWidth", Utils.GetCurrentScreenWidthIgnoringPixelRatio().ToString());
      extendedData.Add("screenHeight", Utils.GetCurrentScreenHeightIgnoringPixelRatio().ToString());
      extendedData.Add("AdvertisingId", Utils.GetAdvertisingId());
      extendedData.Add("SDKVersion", Utils.GetSDKVersion());
    }
  }

  public static void AddExtendedData(string key, string value) {
    if (extendedData.ContainsKey(key))
      extendedData[key] = value;
    else
      extendedData.Add(key, value);
  }

  public static void AddExtendedData(Dictionary<string, string> dictionary) {
    foreach (KeyValuePair<string, string> item in dictionary) {
      if (extendedData.ContainsKey(item.Key))
        extendedData[item.Key] = item.Value;
      else
        extendedData.Add(item.Key, item.Value);
    }
  }

  public static void ClearExtendedData() {
    extendedData.Clear();
    SetDefaultExtendedData();
  }

  private static IEnumerator GetAd() {
    string query = "?UserId=" + WWW.EscapeURL(userId);
    query += "&ApiKey=" + WWW.EscapeURL(apiKey);
    query += "&ExtendedData=" + WWW.EscapeURL(Json.Serialize(extendedData));

    Dictionary<string, string> headers = new Dictionary<string, string>();
    headers.Add("Accept", "application/json");
    headers.Add("Accept-Language", "fr-fr");

    WWW w = new WWW(apiUrl + query, null, headers);
    yield return w;

    if(!string.IsNullOrEmpty(w.error)) {
      if (callbackOnLoad != null)
      	callbackOnLoad(false, "loading advert error: " + w.error);
      yield break;
    }
    if(string.IsNullOrEmpty(w.text)) {
      if (callbackOnLoad != null)
      	callbackOnLoad(false, "No response from server: " + apiUrl);
      yield break;
    }

    Campaign campaign = Campaign.CreateFromJson(w.text);
    if (campaign == null) {
      if (callbackOnLoad != null)
      	callbackOnLoad(false, "Unable to create campaign object from json response.");
      yield break;
    } else if (!campaign.isAvailable()) {
      if (callbackOnLoad != null)     
      callbackOnLoad(false, campaign.statusMessage);
      yield break;
    }

    SetDimension(campaign.width, campaign.height);
    webview.url = campaign.url;
    webview.Load();

    monoBehaviour.StartCoroutine(TimeOut());
  }

  public static void TryToLoadAd(CallbackOnLoad callbackOnLoad_ = null, CallbackOnClick callbackOnClick_ = null, CallbackOnClose callbackOnClose_ = null) {
    callbackOnLoad = callbackOnLoad_;
    callbackOnClick = callbackOnClick_;
    callbackOnClose = callbackOnClose_;
    loadCompleted = false;

    try {
      monoBehaviour.StopAllCoroutines(); // an earlier request and its time-out
      monoBehaviour.StartCoroutine(GetAd());
		} catch(Exception e) {
      if (callbackOnLoad != null)
  			callbackOnLoad(false, "GetAd exception: " + e.ToString());
		}
  }

  public static void ShowAd() {
    webview.Show();
  }

  public static void CloseAd() {
    webview.Hide();
  }

  public static IEnumerator TimeOut() {
    yield return new WaitForSeconds(TIME_OUT_DELAY);
    if (!loadCompleted) {
      webview.Stop();
      webview.Hide();
      if (callbackOnLoad != null)
        callbackOnLoad(false, "Server timeout");
    }
  }


  /*
   * WEBVIEW HANDLING
   */

  public static void SetupWebview() {
    webview = webviewGameObject.AddComponent<NorlatroWebView>();

    webview.SetTransparentBackground(true);
    webview.SetUseWideViewPort(true);
    webview.OnAdClicked += OnAdClicked;
    webview.OnLoadComplete += OnLoadComplete;
    webview.OnReceivedMessage += OnReceivedMessage;
    webview.OnWebViewShouldClose += OnWebViewShouldClose;
		webview.InsetsForScreenOreitation += InsetsForScreenOrientation;
  }

  static void OnLoadComplete(UniWebView webView, bool success, string error)
  {
    loadCompleted = true;
    if (callbackOnLoad != null)
      callbackOnLoad(success, error);
  }

  static void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
  {
    if (string.Equals(message.path, "close"))
      OnWebViewShouldClose(webView);
  }

  static void OnAdClicked(UniWebView webView, UniWebViewMessage message)
  {
    if (callbackOnClick != null)
      callbackOnClick();
  }

  static bool OnWebViewShouldClose(UniWebView webView) {
    if (callbackOnClose != null)
      callbackOnClose();

    if (webView == webview) {
      return false;
    }
    return true;
  }

  static void SetDimension(int _windowWidthPortrait, int _windowHeightPortrait) {
    windowWidthPortrait = _windowWidthPortrait;
    windowHeightPortrait = _windowHeightPortrait;
  }


  static UniWebViewEdgeInsets GetInsets(UniWebViewOrientation orientation) {
    // the window is loaded in portrait mode by default
    int orientedWindowWidth = 0;
    int orientedWindowHeight = 0;

    switch (orientation) {
    case UniWebViewOrientation.Portrait:
      orientedWindowWidth = windowWidthPortrait;
      orientedWindowHeight = windowHeightPortrait;
      break;
    case UniWebViewOrientation.LandScape:
      orientedWindowWidth = windowHeightPortrait;
      orientedWindowHeight = windowWidthPortrait;
      break;
    }

    UniWebViewEdgeInsets insets = null;


    #if UNITY_ANDROID || !UNITY_EDITOR
    insets = ComputeInsetsForAndroid(orientedWindowWidth, orientedWindowHeight);
    #endif

    return insets;
  }


  static UniWebViewEdgeInsets ComputeInsetsForAndroid(int orientedWindowWidth, int orientedWindowHeight) {
    int screenWidth = (int) Camera.main.pixelRect.width;
    int screenHeight = (int) Camera.main.pixelRect.height;

    // no need to compute insets if the window is taller then the screen height
    if (screenWidth < orientedWindowWidth || screenHeight < orientedWindowHeight) {
      Error("window size is taller than screen size. stop.");
      return null;
    }

    // At the end we need to display (x) pixel tall banner:
    // if the game is displayed in portrait mode, "screenWidth - windowWidth = x", otherwise "screenHeight - windowHeight = x"
    // we'll shred half the content in the bottom and the other half in the top of the screeen
    // the width are shred symetrically each one on the right and left.

    int totalHeightToTransfer = screenHeight - orientedWindowHeight;
    int totalWidthToTransfer = screenWidth - orientedWindowWidth;

    int offsetHeight = totalHeightToTransfer / 2; // top header cropping - half of it
    int offsetWidth = totalWidthToTransfer / 2; // margin on each size

    int bottomHeight = totalHeightToTransfer / 2; // bottom header cropping - half of it
    int bottomWidth = totalWidthToTransfer / 2; // margin on each size

    // [top, left, bottom, right]
    return new UniWebViewEdgeInsets(offsetHeight, offsetWidth, bottomHeight, bottomWidth);
  }

  static UniWebViewEdgeInsets InsetsForScreenOrientation(UniWebView webView, UniWebViewOrientation orientation) {
    return GetInsets(orientation);
  }

  static void Error(string errorMessage) {
    webview.Stop();
    webview.Hide();
    if (callbackOnLoad != null)
      callbackOnLoad(false, errorMessage);
  }
}

public class Helper : MonoBehaviour {}

public class Utils {
  public static int ToInt(string Value) {
    int ret = 0;
    if (Int32.TryParse(Value, out ret) == true)
      return ret;
    return 0;
  }

  public static string GetAdvertisingId() {
    string ret = string.Empty;
    #if UNITY_ANDROID
    AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
    AndroidJavaClass SecurePrefs = new AndroidJavaClass("android.provider.Settings$Secure");
    ret = SecurePrefs.CallStatic<string>("getString", contentResolver, "android_id");
    #endif
    return ret;
  }

  public static int GetCurrentScreenWidthIgnoringPixelRatio() {
    return GetPixelRatio() * UniWebViewHelper.screenWidth;
  }

  public static int GetCurrentScreenHeightIgnoringPixelRatio() {
    return GetPixelRatio() * UniWebViewHelper.screenHeight;
  }

  public static int GetPixelRatio() {
    return UniWebViewPlugin.GetPixelRatio();
  }

  public static string GetSDKVersion() {
    return "1.1.1-u5";
  }
}
