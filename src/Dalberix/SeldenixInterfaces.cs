/*
 * Declares the contracts between the game and the platform: IChocoPlugins for device services (web
 * view, URLs, store, mail, unzip, toasts, GUI state), IChocoPub for banners and interstitials, and
 * IChocoPub_NorlatroListener for Norlatro ad events.
 */
using System;
using UnityEngine;

namespace Dalberix {
	public interface IChocoPlugins {
		void Init();
		void RegisterListener(string name);
		ulong GetFreeSpace();
		void SetWebViewRectInPixels(Rect rect);
		void EnableChildSecurity(bool bEnable);
		void SetCloseWebViewOnTouch(bool bEnable);
		void ShowWebView();
		void CloseWebView();
		void GoBack();
		bool IsVideoPlaying();
		/// <summary>
		/// When the caller omits username and password, empty strings are passed. Optional defaults
		/// are compiled into the caller, so changing them needs callers rebuilt.
		/// </summary>
		void PreloadURL(string url, string username = "", string password = "");
		void OpenURL(string url, string username = "", string password = "");
		void OpenHtml(string html);
		void OpenFacebook(string username);
		void OpenTwitter(string username);
		void OpenGooglePlus(string username);
		void OpenStore(string appId, string packageName);
		void SendMail(string cTosList, string cCCsList, string cBody, string cSubject, string cFilePath);
		bool HasStoreAccount();
		string GetNetworkOperatorName();
		bool Unzip(string filename);
		void Ping(string ipAddr);
		void ShowToast(string msg);
		/// <summary>
		/// Shows or hides the overlay GUI (e-mail field and the like) drawn over the game.
		/// </summary>
		void ShowGUI(bool bShow);
		bool shouldHideGUI();
		bool isWebViewDisplayed();
		/// <summary>
		/// True while the platform is busy with its own screen, so taps must not start anything.
		/// </summary>
		bool isSystemBusy();
	}

	/// <summary>
	/// Internal, so only code in the same assembly can implement or call it.
	/// </summary>
	internal interface IChocoPub {
		void Banner_Show(eChocoPub_BannerPosition position = eChocoPub_BannerPosition.NONE);
		void Banner_Hide();
		void Banner_Destroy();
		/// <summary>
		/// If value is omitted it is 1. Its meaning depends on scenarioType.
		/// </summary>
		void SetScenario(string name, eChocoPub_InterstitialScenario scenarioType, int value = 1);
		/// <summary>
		/// A null scenarioName is the default when none is given.
		/// </summary>
		void Interstitial_Show(string scenarioName = null);
		bool Interstitial_isVisible();
		bool Interstitial_isReady();
		bool isStopped();
		/// <summary>
		/// Completion is reported through the onStopPubFinished callback with a bool, not through a
		/// return value.
		/// </summary>
		void StopPub(Action<bool> onStopPubFinished);
	}

	internal interface IChocoPub_NorlatroListener {
		void onAdShown();
		/// <summary>
		/// Load results come back as a bool plus a status string rather than as an enum.
		/// </summary>
		void onAdLoadedEventNorlatro(bool _isLoaded, string _status);
		void onAdClickedEventNorlatro();
		void onAdClosedEventNorlatro();
	}
}
