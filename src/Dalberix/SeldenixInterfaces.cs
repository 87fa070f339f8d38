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
		/// Credentials default to empty strings, so callers may leave them out.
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
	/// Internal, so it is visible only inside this assembly.
	/// </summary>
	internal interface IChocoPub {
		/// <summary>
		/// With no argument, NONE is passed.
		/// </summary>
		void Banner_Show(eChocoPub_BannerPosition position = eChocoPub_BannerPosition.NONE);
		void Banner_Hide();
		void Banner_Destroy();
		/// <summary>
		/// value defaults to 1 when left out.
		/// </summary>
		void SetScenario(string name, eChocoPub_InterstitialScenario scenarioType, int value = 1);
		/// <summary>
		/// A null scenarioName is passed when none is given.
		/// </summary>
		void Interstitial_Show(string scenarioName = null);
		bool Interstitial_isVisible();
		bool Interstitial_isReady();
		bool isStopped();
		/// <summary>
		/// The result comes through the callback, not a return value.
		/// </summary>
		void StopPub(Action<bool> onStopPubFinished);
	}

	internal interface IChocoPub_NorlatroListener {
		void onAdShown();
		void onAdLoadedEventNorlatro(bool _isLoaded, string _status);
		void onAdClickedEventNorlatro();
		void onAdClosedEventNorlatro();
	}
}
