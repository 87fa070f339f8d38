// Stand-in for the MoPub ads plug-in: an ad network that always has an ad. A banner is created
// (shown at once) and reports loaded; an interstitial reports loaded when requested, shown when
// shown, and dismissed about 2 s of game time later. Like the SDK, every event comes on a later
// frame. The ads live on a hidden MoPubManager object (DontDestroyOnLoad) created on first use.
using System;
using System.Collections;
using UnityEngine;

public enum MoPubAdPosition
{
	TopLeft = 0,
	TopCenter = 1,
	TopRight = 2,
	Centered = 3,
	BottomLeft = 4,
	BottomCenter = 5,
	BottomRight = 6,
}

public static class MoPub
{
	public static void createBanner(string adUnitId, MoPubAdPosition position)
	{
		MoPubManager.Get().CreateBanner(position);
	}

	public static void showBanner(bool shouldShow)
	{
		MoPubManager.Get().ShowBanner(shouldShow);
	}

	public static void destroyBanner()
	{
		MoPubManager.Get().DestroyBanner();
	}

	public static void requestInterstitialAd(string adUnitId, string keywords = "")
	{
		MoPubManager.Get().RequestInterstitial();
	}

	public static void showInterstitialAd(string adUnitId)
	{
		MoPubManager.Get().ShowInterstitial();
	}
}

public class MoPubManager : MonoBehaviour
{
	public static event Action<float> onAdLoadedEvent;
	// Failures, clicks and resizes never happen here: those events are never raised.
#pragma warning disable 67
	public static event Action onAdFailedEvent;
	public static event Action onAdClickedEvent;
	public static event Action onAdExpandedEvent;
	public static event Action onAdCollapsedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;
	public static event Action onInterstitialShownEvent;
	public static event Action onInterstitialClickedEvent;
	public static event Action onInterstitialDismissedEvent;
#pragma warning restore 67

	/// <summary>
	/// Height in points reported for a loaded banner.
	/// </summary>
	public const float BannerHeight = 50f;

	/// <summary>
	/// Seconds of game time an interstitial stays on screen before it is dismissed.
	/// </summary>
	public float interstitialDuration = 2f;

	bool m_BannerCreated;
	bool m_InterstitialLoaded;
	bool m_InterstitialShowing;

	static MoPubManager s_Instance;

	internal static MoPubManager Get()
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("MoPubManager");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<MoPubManager>();
		}
		return s_Instance;
	}

	internal void CreateBanner(MoPubAdPosition position)
	{
		m_BannerCreated = true;
		Debug.Log("[ads] banner created " + position);
		StartCoroutine(Later(0f, delegate
		{
			if (m_BannerCreated && onAdLoadedEvent != null)
				onAdLoadedEvent(BannerHeight);
		}));
	}

	internal void ShowBanner(bool shouldShow)
	{
		if (m_BannerCreated)
			Debug.Log(shouldShow ? "[ads] banner shown" : "[ads] banner hidden");
	}

	internal void DestroyBanner()
	{
		if (!m_BannerCreated)
			return;
		m_BannerCreated = false;
		Debug.Log("[ads] banner destroyed");
	}

	internal void RequestInterstitial()
	{
		StartCoroutine(Later(0f, delegate
		{
			m_InterstitialLoaded = true;
			Debug.Log("[ads] interstitial loaded");
			if (onInterstitialLoadedEvent != null)
				onInterstitialLoadedEvent();
		}));
	}

	internal void ShowInterstitial()
	{
		if (!m_InterstitialLoaded || m_InterstitialShowing)
		{
			Debug.Log("[ads] no interstitial to show");
			return;
		}
		m_InterstitialLoaded = false;
		m_InterstitialShowing = true;
		StartCoroutine(Later(0f, delegate
		{
			Debug.Log("[ads] interstitial shown");
			if (onInterstitialShownEvent != null)
				onInterstitialShownEvent();
		}));
		StartCoroutine(Later(interstitialDuration, delegate
		{
			m_InterstitialShowing = false;
			Debug.Log("[ads] interstitial dismissed");
			if (onInterstitialDismissedEvent != null)
				onInterstitialDismissedEvent();
		}));
	}

	IEnumerator Later(float seconds, Action action)
	{
		if (seconds > 0f)
			yield return new WaitForSeconds(seconds);
		else
			yield return null;
		action();
	}
}
