using UnityEngine;

namespace Dalberix
{
	public class chocoPub_Norlatro : MonoBehaviour
	{
		private static IChocoPub_NorlatroListener s_Listener = null;
		private static chocoPub_Norlatro s_Instance = null;

		private static string s_GameObjectName = "ChocoPub_Norlatro";
		public static void Initialize(string norlatroKey)
		{
			if(s_Instance != null)
			{
				return;
			}

			s_Instance = GameObject.FindObjectOfType<chocoPub_Norlatro>();
			if(s_Instance == null)
			{
				Norlatro.Init(norlatroKey, SystemInfo.deviceUniqueIdentifier);

				GameObject hObj = new GameObject(s_GameObjectName);
				DontDestroyOnLoad(hObj);
				s_Instance = hObj.AddComponent<chocoPub_Norlatro>();
			}

			if(s_Listener == null)
			{
				s_Listener = new chocoPub_NorlatroListener();
			}
		}

		public void LoadAd()
		{
			Debug.Log("Load norlatro ad...");
			Norlatro.TryToLoadAd(onAdLoadedEventNorlatro, onAdClickedEventNorlatro, onAdClosedEventNorlatro);
		}

		public void ShowAd()
		{
			Debug.Log("Show Norlatro ad...");
			Norlatro.ShowAd();
		}

		private void onAdLoadedEventNorlatro(bool _isLoaded, string _status)
		{
			Debug.Log("onAdLoadedEventNorlatro : " + _isLoaded + "(" + _status + ")");
			s_Listener.onAdLoadedEventNorlatro(_isLoaded, _status);
		}

		private void onAdClickedEventNorlatro()
		{
			s_Listener.onAdClickedEventNorlatro();

			Norlatro.CloseAd();
		}

		private void onAdClosedEventNorlatro()
		{
			s_Listener.onAdClosedEventNorlatro();

			Norlatro.CloseAd();
		}
	}

	class chocoPub_NorlatroListener : IChocoPub_NorlatroListener
	{
		AndroidJavaClass	jChocoPub_Playem;

		public chocoPub_NorlatroListener()
		{
		#if UNITY_ANDROID
			jChocoPub_Playem	= new AndroidJavaClass("com.norlatro.mopub.NorlatroMopubEvents");
		#endif

			if(jChocoPub_Playem == null)
			{
				Debug.Log("jChocoPub_Playem Not Found");
			}
		}

		public void onAdShown()
		{
			jChocoPub_Playem?.CallStatic("onAdShown");
		}

	    public void onAdLoadedEventNorlatro(bool _isLoaded, string _status)
	    {
	        jChocoPub_Playem?.CallStatic("onAdLoadedEvent", _isLoaded);
	    }
	    public void onAdClickedEventNorlatro()
	    {
	        jChocoPub_Playem?.CallStatic("onAdClickedEvent");
	    }
	    public void onAdClosedEventNorlatro()
	    {
	        jChocoPub_Playem?.CallStatic("onAdClosedEvent");
	    }
	}
}
