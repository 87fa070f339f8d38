/*
 * Exposes one scene-wide video player that passes every playback call to an Android backend chosen
 * when the component wakes. It also relays close and resume-time events to callbacks the game
 * registers. GetInstance finds or creates the single component, Awake attaches the backend to the
 * same GameObject, and the public methods delegate to it unchanged.
 */
using System;
using UnityEngine;

namespace Dalberix
{
	public class chocoVideoPlayer : MonoBehaviour,chocoIVideoPlayer
	{
		#region Singleton

		static chocoVideoPlayer s_Instance = null;
		/// <summary>
		/// Searches the scene first and creates a new GameObject named chocoVideoPlayer only when
		/// none exists, so repeated calls return the same instance.
		/// </summary>
		public static chocoVideoPlayer GetInstance()
		{
			if (s_Instance == null) {
				s_Instance = FindObjectOfType<chocoVideoPlayer>();
				if(s_Instance == null)
					s_Instance = (new GameObject("chocoVideoPlayer")).AddComponent<chocoVideoPlayer>();
			}
			return s_Instance;
		}

		#endregion

		chocoIVideoPlayer m_VideoPlayer;

		// callbacks
		protected Action m_ClosePlayerCB;
		protected Action<int, string> m_SaveResumeTimeCB;
		string m_SaveResumeTimeParam;

		void Awake()
		{
			// The backend is added to this same GameObject, so the name it registers with Java is
			// this object's name.
			m_VideoPlayer = chocoVideoPlayer_Android.AddComponent (gameObject);
		}

		void Start()
		{ }

		void OnDestroy() {
			// Clearing the cached reference lets the next GetInstance search again or create a new
			// player, rather than return a destroyed one.
			s_Instance = null;
		}

		void OnApplicationPause(bool bPause)
		{
		}
		
		public void RegisterClosePlayerCallback(Action callback)
		{
			m_ClosePlayerCB = callback;
		}
		
		/// <summary>
		/// Runs the save callback before the close callback, and both receive the same final time.
		/// </summary>
		void ClosePlayer(string strResumeTimeInSeconds)
		{
			SaveResumeTime (strResumeTimeInSeconds);
			if(m_ClosePlayerCB != null)
				m_ClosePlayerCB();
		}
		
		public void RegisterSaveTimeCallback(Action<int, string> callback , string param)
		{
			m_SaveResumeTimeCB = callback;
			m_SaveResumeTimeParam = param;
		}
		
		/// <summary>
		/// int.Parse throws on text that is not a whole number, such as "12.5", and in that case
		/// the callback never runs.
		/// </summary>
		void SaveResumeTime(string strResumeTimeInSeconds)
		{
			if(m_SaveResumeTimeCB != null)
				m_SaveResumeTimeCB(int.Parse(strResumeTimeInSeconds) , m_SaveResumeTimeParam);
		}
	
		public void LoadVideo(string url, double startTime, double timeOutDuration)
		{
			m_VideoPlayer.LoadVideo (url, startTime, timeOutDuration);
		}

		public void CloseVideo()
		{
			m_VideoPlayer.CloseVideo ();
		}

		public bool SupportHLS() 
		{
			return m_VideoPlayer.SupportHLS ();
		}
		
		public bool isReady()
		{
			return m_VideoPlayer.isReady ();
		}
		
		public bool isPlaying()
		{
			return m_VideoPlayer.isPlaying ();
		}

		public bool isFinished()
		{
			return m_VideoPlayer.isFinished ();
		}

		public void Play() 
		{
			m_VideoPlayer.Play ();
		}

		public void Pause() 
		{
			m_VideoPlayer.Pause ();
		}
		
		public void Resume() 
		{
			m_VideoPlayer.Resume ();
		}
		
		public void Stop() {
			m_VideoPlayer.Stop ();
		}
		
		public void SetVolume(float volume)
		{
			m_VideoPlayer.SetVolume (volume);
		}
		
		public void SetPosition(float position)
		{
			m_VideoPlayer.SetPosition (position);
		}

		public float GetPosition()
		{
			return m_VideoPlayer.GetPosition ();
		}
	}
}
