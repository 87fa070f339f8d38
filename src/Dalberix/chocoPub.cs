using UnityEngine;
using System.Collections.Generic;

namespace Dalberix
{
	public class chocoPub : MonoBehaviour, IChocoPub
	{
		public class CScenario
		{
			public string					m_Name;
			public eChocoPub_InterstitialScenario	m_Scenario;
			public int						m_Value;
			public int						m_LastIter;
			public float					m_LastTime;
		}

		public static event System.Action<eChocoPub_AdStatus> OnBannerLoaded;
		public static event System.Action OnBannerClicked;
		public static event System.Action<eChocoPub_BannerResizes> OnBannerResize;

		public static event System.Action<eChocoPub_AdStatus> OnInterstitialLoaded;
		public static event System.Action<eChocoPub_AdStatus> OnInterstitialTouched;
		public static event System.Action OnInterstitialShown;

		private bool 			m_bChocoPubStopped = false;

		private string			m_InterstitialKey;
		private string 			m_BannerKey_Phone;
		private string 			m_BannerKey_Tablet = string.Empty;
		private eChocoPub_BannerPosition	m_BannerPosition = eChocoPub_BannerPosition.NONE;

		private bool			m_bInterstitial_Visible = false;
		private bool			m_bInterstitial_Ready = false;

		private System.Action<bool>	m_OnStopPubFinished;

		private Dictionary<string, CScenario>	m_Scenarii = new Dictionary<string, CScenario>();

		public void chocoPub_RegisterCallback_OnBannerLoaded(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnBannerLoaded += _callback;
		}
		public void chocoPub_RegisterCallback_OnBannerClicked(System.Action _callback)
		{
			chocoPub.OnBannerClicked += _callback;
		}
		public void chocoPub_RegisterCallback_OnBannerResize(System.Action<eChocoPub_BannerResizes> _callback)
		{
			chocoPub.OnBannerResize += _callback;
		}
		public void chocoPub_UnregisterCallback_OnBannerLoaded(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnBannerLoaded -= _callback;
		}
		public void chocoPub_UnregisterCallback_OnBannerClicked(System.Action _callback)
		{
			chocoPub.OnBannerClicked -= _callback;
		}
		public void chocoPub_UnregisterCallback_OnBannerResize(System.Action<eChocoPub_BannerResizes> _callback)
		{
			chocoPub.OnBannerResize -= _callback;
		}

		public void chocoPub_RegisterCallback_OnInterstitialLoaded(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnInterstitialLoaded += _callback;
		}
		public void chocoPub_RegisterCallback_OnInterstitialTouched(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnInterstitialTouched += _callback;
		}
		public void chocoPub_RegisterCallback_OnInterstitialShown(System.Action _callback)
		{
			chocoPub.OnInterstitialShown += _callback;
		}
		public void chocoPub_UnregisterCallback_OnInterstitialLoaded(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnInterstitialLoaded -= _callback;
		}
		public void chocoPub_UnregisterCallback_OnInterstitialTouched(System.Action<eChocoPub_AdStatus> _callback)
		{
			chocoPub.OnInterstitialTouched -= _callback;
		}
		public void chocoPub_UnregisterCallback_OnInterstitialShown(System.Action _callback)
		{
			chocoPub.OnInterstitialShown -= _callback;
		}

		public void chocoPub_Init()
		{
			if(isStopped())
			{
				return;
			}

			// push
			chocoPush.GetInstance();

			// addons
			InitNorlatro();
			InitUnityAds();
			InitMoPub();

			Interstitial_Closed();

			// GUI
			DisplayPopupInfo();
		}
		public void chocoPub_Close()
		{
			Banner_Destroy();
			StopMopub();
		}

		private void InitUnityAds()
		{
		}
		private void InitNorlatro()
		{
			string norlatroKey = chocoProjectPrefs.GetString(eCHOCO_PREF.ADS_NORLATRO_KEY);
			if(string.IsNullOrEmpty(norlatroKey) == false)
			{
				chocoPub_Norlatro.Initialize(norlatroKey);
			}
		}
		private void InitMoPub()
		{
			m_InterstitialKey = chocoProjectPrefs.GetString(eCHOCO_PREF.ADS_MOPUB_INTERSTITIAL_KEY);
			m_BannerKey_Phone = chocoProjectPrefs.GetString(eCHOCO_PREF.ADS_MOPUB_BANNERKEY_PHONE);
			m_BannerKey_Tablet = chocoProjectPrefs.GetString(eCHOCO_PREF.ADS_MOPUB_BANNERKEY_TABLET);

			MoPubManager.onAdLoadedEvent 			+= onBannerLoadedEvent;
			MoPubManager.onAdFailedEvent 			+= onBannerFailedEvent;
			MoPubManager.onAdClickedEvent			+= onBannerClickedEvent;
			MoPubManager.onAdExpandedEvent 			+= onBannerExpandedEvent;
			MoPubManager.onAdCollapsedEvent			+= onBannerCollapsedEvent;

			MoPubManager.onInterstitialLoadedEvent		+= onInterstitialLoadedEvent;
			MoPubManager.onInterstitialFailedEvent		+= onInterstitialFailedEvent;
			MoPubManager.onInterstitialShownEvent		+= onInterstitialShownEvent;
			MoPubManager.onInterstitialClickedEvent 	+= onInterstitialClickedEvent;
			MoPubManager.onInterstitialDismissedEvent 	+= onInterstitialDismissedEvent;
		}
		private void StopMopub()
		{
			MoPubManager.onAdLoadedEvent 			-= onBannerLoadedEvent;
			MoPubManager.onAdFailedEvent 			-= onBannerFailedEvent;
			MoPubManager.onAdClickedEvent			-= onBannerClickedEvent;
			MoPubManager.onAdExpandedEvent 			-= onBannerExpandedEvent;
			MoPubManager.onAdCollapsedEvent			-= onBannerCollapsedEvent;

			MoPubManager.onInterstitialLoadedEvent		-= onInterstitialLoadedEvent;
			MoPubManager.onInterstitialFailedEvent		-= onInterstitialFailedEvent;
			MoPubManager.onInterstitialShownEvent		-= onInterstitialShownEvent;
			MoPubManager.onInterstitialClickedEvent 	-= onInterstitialClickedEvent;
			MoPubManager.onInterstitialDismissedEvent 	-= onInterstitialDismissedEvent;
		}

		private void Banner_Create(eChocoPub_BannerPosition position)
		{
			string bannerKey = m_BannerKey_Phone;
			if(string.IsNullOrEmpty(m_BannerKey_Tablet) == false)
			{
				float screenSize = Screen.width / Screen.dpi;
				var bIsTablet = (screenSize > 5.5);
				if(bIsTablet)
				{
					bannerKey = m_BannerKey_Tablet;
				}
			}

			MoPub.createBanner(bannerKey, (MoPubAdPosition)position);
			m_BannerPosition = position;
		}
		public void Banner_Show(eChocoPub_BannerPosition position = eChocoPub_BannerPosition.NONE)
		{
			if(isStopped())
			{
				return;
			}

			if(position != eChocoPub_BannerPosition.NONE && position != m_BannerPosition)
			{
				Banner_Destroy();
				Banner_Create(position);
				return;
			}

			MoPub.showBanner(true);
		}
		public void Banner_Hide()
		{
			MoPub.showBanner(false);
		}
		public void Banner_Destroy()
		{
			Banner_Hide();
			m_BannerPosition = eChocoPub_BannerPosition.NONE;
			MoPub.destroyBanner();
		}

		public void SetScenario(string name, eChocoPub_InterstitialScenario scenarioType, int value = 1)
		{
			CScenario scenario;
			if(m_Scenarii.TryGetValue(name, out scenario) == false)
			{
				scenario = new CScenario();
			}

			scenario.m_Name		= name;
			scenario.m_Scenario	= scenarioType;
			scenario.m_Value	= value;
			scenario.m_LastIter	= value;
			scenario.m_LastTime	= Time.time - 3600.0f;

			m_Scenarii[name] = scenario;
		}
		private bool CanIDisplayScenario(string name)
		{
			CScenario scenario;
			if(m_Scenarii.TryGetValue(name, out scenario) == false)
			{
				Debug.Log("scenario [" + name + "] not found");
				return true;
			}

			switch(scenario.m_Scenario)
			{
			case eChocoPub_InterstitialScenario.ALWAYS:
				{
					return true;
				}
			case eChocoPub_InterstitialScenario.COUNT_FREQUENCY:
				{
					if(scenario.m_LastIter >= scenario.m_Value)
					{
						if(m_bInterstitial_Ready)
						{
							scenario.m_LastIter = 1;
						}
						return true;
					}
					else
					{
						scenario.m_LastIter++;
						return false;
					}
				}
			case eChocoPub_InterstitialScenario.SECONDS_FREQUENCY:
				{
					float currentTime = Time.time - scenario.m_LastTime;
					
					if(currentTime >= scenario.m_Value)
					{
						if(m_bInterstitial_Ready)
						{
							scenario.m_LastTime = Time.time;
						}
						return true;
					}
					else
					{
						return false;
					}
				}
			}

			return false;
		}
		private void Interstitial_Request()
		{
			if(m_bInterstitial_Ready)
			{
				return;
			}

			MoPub.requestInterstitialAd(m_InterstitialKey, string.Empty);
		}
		public void Interstitial_Show(string scenarioName = null)
		{
			if(isStopped())
			{
				return;
			}

			if(scenarioName != null)
			{
				if(CanIDisplayScenario(scenarioName) == false)
				{
					return;
				}
			}

			if(m_bInterstitial_Ready == false)
			{
				return;
			}

			MoPub.showInterstitialAd(m_InterstitialKey);
		}
		public bool Interstitial_isVisible()
		{
			return m_bInterstitial_Visible;
		}
		public bool Interstitial_isReady()
		{
			return m_bInterstitial_Ready;
		}
		private void Interstitial_Closed()
		{
			m_bInterstitial_Visible = false;
			m_bInterstitial_Ready = false;
			Interstitial_Request();
		}

		private void onBannerLoadedEvent(float height)
		{
			if(chocoPub.OnBannerLoaded != null)
			{
				chocoPub.OnBannerLoaded(eChocoPub_AdStatus.SUCCESS);
			}
		}
		private void onBannerFailedEvent()
		{
			if(chocoPub.OnBannerLoaded != null)
			{
				chocoPub.OnBannerLoaded(eChocoPub_AdStatus.FAILED);
			}
		}
		private void onBannerClickedEvent()
		{
			if(chocoPub.OnBannerClicked != null)
			{
				chocoPub.OnBannerClicked();
			}
		}
		private void onBannerExpandedEvent()
		{
			if(chocoPub.OnBannerResize != null)
			{
				chocoPub.OnBannerResize(eChocoPub_BannerResizes.EXPANDED);
			}
		}
		private void onBannerCollapsedEvent()
		{
			if(chocoPub.OnBannerResize != null)
			{
				chocoPub.OnBannerResize(eChocoPub_BannerResizes.COLLAPSED);
			}
		}
		private void onInterstitialLoadedEvent()
		{
			m_bInterstitial_Ready = true;
			if(chocoPub.OnInterstitialLoaded != null)
			{
				chocoPub.OnInterstitialLoaded(eChocoPub_AdStatus.SUCCESS);
			}
		}
		private void onInterstitialFailedEvent()
		{
			if(chocoPub.OnInterstitialLoaded != null)
			{
				chocoPub.OnInterstitialLoaded(eChocoPub_AdStatus.FAILED);
			}

			Interstitial_Closed();
		}
		private void onInterstitialShownEvent()
		{
			m_bInterstitial_Visible = true;

			if(chocoPub.OnInterstitialShown != null)
			{
				chocoPub.OnInterstitialShown();
			}
		}
		private void onInterstitialClickedEvent()
		{
			if(chocoPub.OnInterstitialTouched != null)
			{
				chocoPub.OnInterstitialTouched(eChocoPub_AdStatus.CLICKED);
			}

			Interstitial_Closed();
		}
		private void onInterstitialDismissedEvent()
		{
			if(chocoPub.OnInterstitialTouched != null)
			{
				chocoPub.OnInterstitialTouched(eChocoPub_AdStatus.CLOSED);
			}

			Interstitial_Closed();
		}

		private static readonly string s_chocoPubPopupKey = "s_ChocoPubPopup";
		private static readonly string s_chocoPubStoppedKey	= "s_ChocoPubStopped";
		private static readonly string s_chocoPubInApp		= "Stop Pub";

		private string GetStoppedKey(string key)
		{
			return key;
		}
		public bool isStopped()
		{
	#if !CHOCO_DEBUG
			m_bChocoPubStopped = PlayerPrefs.HasKey(GetStoppedKey(s_chocoPubStoppedKey));
	#endif //CHOCO_DEBUG

			return m_bChocoPubStopped;
		}
		public void StopPub(System.Action<bool> onStopPubFinished)
		{
			m_OnStopPubFinished = onStopPubFinished;

			chocoInapp_Manager.GetInstance().Restore(onStopPubPurchased, s_chocoPubInApp);
		}
		private void onStopPubPurchased(bool bOk)
		{
			var item = chocoInapp_Manager.GetInstance().GetItem(s_chocoPubInApp);
			var bPurchased = false;
			if(item != null && item.GetCount() > 0)
			{
				bPurchased = true;

				PlayerPrefs.SetInt(GetStoppedKey(s_chocoPubStoppedKey), (int)System.DateTime.Now.Ticks);
				chocoPub_Close();
			}

			if(m_OnStopPubFinished != null)
			{
				m_OnStopPubFinished(bPurchased);
				m_OnStopPubFinished = null;
			}
		}
		private static bool m_bPopupDisplayed = false;
		private void DisplayPopupInfo()
		{
			if(m_bPopupDisplayed || PlayerPrefs.HasKey(s_chocoPubPopupKey))
			{
				return;
			}
			m_bPopupDisplayed = true;

			chocoPopupManager hPopupManager = chocoPopupManager.GetInstance();
			if(hPopupManager != null)
			{
				hPopupManager.ShowPopup(
					eCHOCO_POPUP.POPUP_CHOCOPUB_MSG
					, null
					, onPopupFinished
					, null
					, null
					, null
				);
			}
		}
		private bool onPopupFinished(eCHOCO_POPUP_BUTTON _button)
		{
			PlayerPrefs.SetInt(s_chocoPubPopupKey, 1);

			if(_button == eCHOCO_POPUP_BUTTON.YES)
			{
				StopPub (null);
			}
			return true;
		}

		public static chocoPub s_Instance = null;
		public static chocoPub GetInstance()
		{
			if(s_Instance == null)
			{
				s_Instance = GameObject.FindObjectOfType<chocoPub>();
				if(s_Instance == null)
				{
					var hObj = new GameObject("chocoPub");
					DontDestroyOnLoad(hObj);
					s_Instance = hObj.AddComponent<chocoPub>();
				}
			}

			return s_Instance;
		}
	}
}
