/*
 * Keeps one persistent component that, once Start runs, attaches a GoogleAnalyticsV3 component
 * filled from project preferences and reports a boot event through it and through Unity Analytics.
 * Awake registers the instance and keeps it across scene loads. Start must call InitializeGA
 * before LogEvent, because m_Analytics stays null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Dalberix
{
	public class chocoAnalytics : MonoBehaviour
	{
		private static chocoAnalytics s_Instance = null;

		public static chocoAnalytics Instance
		{
			get
			{
				// Unity's bool conversion is also false for a destroyed component, so a destroyed
				// instance is looked up again or replaced.
				if (s_Instance)
				{
					return s_Instance;
				}

				s_Instance = FindObjectOfType<chocoAnalytics>();
				// A new GameObject is made only when no component exists in any loaded scene; its
				// Awake then assigns s_Instance as well.
				if( s_Instance == null )
				{
					GameObject go = new GameObject( "chocoAnalytics" );
					s_Instance = go.AddComponent< chocoAnalytics >();
				}

				return s_Instance;
			}
		}

		private GoogleAnalyticsV3 m_Analytics;
		public GoogleAnalyticsV3.DebugMode m_LogLevel = GoogleAnalyticsV3.DebugMode.WARNING;
		private string m_Category = "android";
		// Use this for initialization
		void Awake()
		{
			s_Instance = this;
			chocoProjectPrefs.GetString( eCHOCO_PREF.PRODUCTNAME );
			DontDestroyOnLoad( this );
		}
		// Use this for initialization
		void Start()
		{
			InitializeGA();
			LogEvent(m_Category, "Bootup", "bootup_nb", 0);

			string eventName = "Bootup";
			Dictionary<string, object> eventDic = new Dictionary<string, object>();
			eventDic.Add( "productName", chocoProjectPrefs.GetString( eCHOCO_PREF.PRODUCTNAME ) );
			eventDic.Add( "bundleIdentifier", chocoProjectPrefs.GetString( eCHOCO_PREF.BUNDLE_IDENTIFIER ) );
			eventDic.Add( "bundleVersion", chocoProjectPrefs.GetString( eCHOCO_PREF.BUNDLE_VERSION ) );
			Analytics.CustomEvent(eventName, eventDic);
		}
		void InitializeGA()
		{
			m_Analytics = gameObject.AddComponent<GoogleAnalyticsV3>();
			m_Analytics.productName = chocoProjectPrefs.GetString( eCHOCO_PREF.PRODUCTNAME ); 
			m_Analytics.bundleIdentifier = chocoProjectPrefs.GetString( eCHOCO_PREF.BUNDLE_IDENTIFIER );
			m_Analytics.bundleVersion = chocoProjectPrefs.GetString( eCHOCO_PREF.BUNDLE_VERSION ); 
			m_Analytics.sendLaunchEvent = true;
			m_Analytics.logLevel = m_LogLevel;
			// One preference key is the tracking code for Android, iOS and every other platform.
			m_Analytics.androidTrackingCode = m_Analytics.IOSTrackingCode = m_Analytics.otherTrackingCode = chocoProjectPrefs.GetString( eCHOCO_PREF.GOOGLE_ANALYTICS_KEY );
		}
		/// <summary>
		/// Forwards straight to the attached tracker, so it works only after Start has run
		/// InitializeGA.
		/// </summary>
		public void LogEvent( string category, string action, string label, long value )
		{
			m_Analytics.LogEvent( category, action, label, value );
		}
	}
}
