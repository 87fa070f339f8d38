using UnityEngine;
using Dalberix;

public class chocoPubDemoGUI : MonoBehaviour
{
	private chocoPub	m_ChocoPub;

	private static string[]	s_Waiting = new string[]
	{
			"/" ,
			"-" ,
			"\\" ,
			"|" ,
	};
	void Start ()
	{
		// Only an existing chocoPub in the scene is used here; if none is found the demo turns
		// itself off instead of creating one.
		m_ChocoPub = GameObject.FindObjectOfType<chocoPub>();
		if(m_ChocoPub == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		m_ChocoPub.chocoPub_Init();

		// The "TITLE" scenario must be registered before Interstitial_Show("TITLE") is called, or
		// the count/time rule is skipped.
		m_ChocoPub.SetScenario("TITLE", eChocoPub_InterstitialScenario.COUNT_FREQUENCY, 5);

		chocoPub_Button.GetInstance().Show(true);
	}
	void OnGUI()
	{
		if(chocoPopupManager.GetInstance().IsOpen())
		{
			return;
		}
		if(chocoPub.GetInstance().isStopped())
		{
			return;
		}

		// The skin is shared, so these settings also change every other IMGUI button drawn
		// afterwards.
		GUI.skin.button.margin		= new RectOffset(0, 0, 10, 0);
		GUI.skin.button.stretchWidth	= true;
		// Screens with either side at least 960 pixels get 70-pixel buttons, smaller ones 30.
		GUI.skin.button.fixedHeight	= (Screen.width >= 960 || Screen.height >= 960)? 70 : 30;

		var nHalfWidth = Screen.width / 2;

		// LEFT
		GUILayout.BeginArea(new Rect(0, 0, nHalfWidth, Screen.height));

		GUILayout.BeginVertical();

		// For Banner
		if(GUILayout.Button ("Create Banner (bottom center)"))
		{
			m_ChocoPub.Banner_Show(eChocoPub_BannerPosition.BOTTOMCENTER);
		}
		if(GUILayout.Button ("Create Banner (top center)"))
		{
			m_ChocoPub.Banner_Show(eChocoPub_BannerPosition.TOPCENTER);
		}

		if(GUILayout.Button ("Destroy Banner"))
		{
			m_ChocoPub.Banner_Destroy();
		}
		if(GUILayout.Button ("Show Banner"))
		{
			// Mopub doesn't support show banner at specific position.
			// If you want to change banner's position, Call Destroy banner and re-create banner at specific position.
			m_ChocoPub.Banner_Show();
		}

		if(GUILayout.Button ("Hide Banner"))
		{
			m_ChocoPub.Banner_Hide();
		}

		GUILayout.EndVertical();

		GUILayout.EndArea();

		// RIGHT
		GUILayout.BeginArea(new Rect(Screen.width - nHalfWidth, Screen.height * 0.5f, nHalfWidth, Screen.height * 0.5f));

		GUILayout.BeginVertical();

		if(m_ChocoPub.Interstitial_isReady() == false)
		{
			// MoPub.requestInterstitialAd must be called for this function has any affect. Mopub just loads the ad only when requestInterstitialAd has been called.
			// So you must check Interstitial_isReady first, wait for it before calling Interstitial_Show.
			int nWaitingType = Mathf.FloorToInt(Time.time * 10.0f % s_Waiting.Length);
			GUILayout.Box(s_Waiting[nWaitingType] + " waiting interstitial " + s_Waiting[nWaitingType]);
		}
		else
		{
			if(m_ChocoPub.Interstitial_isVisible() == true)
			{
				GUILayout.Box("Interstitial visible");
			}
			else if(GUILayout.Button ("Show Interstitial"))
			{
				m_ChocoPub.Interstitial_Show("TITLE");
			}
		}

		if(GUILayout.Button ("Stop Ads"))
		{
			m_ChocoPub.StopPub(onStopPubPurchased);
		}

		if(GUILayout.Button ("Show interstitial every 5 try"))
		{
			m_ChocoPub.SetScenario("TITLE", eChocoPub_InterstitialScenario.COUNT_FREQUENCY, 5);
		}
		if(GUILayout.Button ("Show interstitial every 20 sec"))
		{
			m_ChocoPub.SetScenario("TITLE", eChocoPub_InterstitialScenario.SECONDS_FREQUENCY, 20);
		}
		if(GUILayout.Button ("Show interstitial each time"))
		{
			// ALWAYS does not use the value.
			m_ChocoPub.SetScenario("TITLE", eChocoPub_InterstitialScenario.ALWAYS, 5);
		}

		GUILayout.EndVertical();

		GUILayout.EndArea();
	}

	void onStopPubPurchased(bool bPurchased)
	{
		if(bPurchased == true)
		{
			Debug.Log ("Purchased...");
		}
		else
		{
			Debug.Log ("Not Purchased...");
		}
	}
}
