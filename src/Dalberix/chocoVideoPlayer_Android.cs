/*
 * Chooses and drives the Android side of video playback. The static helper asks the Java activity
 * once whether the device supports the audio/mp4a-latm MIME type and caches the answer.
 * AddComponent then attaches either the ExoPlayer-based component or the VideoView-based one. Both
 * components register their GameObject name with Java in Awake and send LoadVideo to a static Java
 * method, while their other members return fixed values.
 */
using UnityEngine;
using System;

namespace Dalberix
{
	public class chocoVideoPlayer_Android 
	{
		/// <summary>
		/// Null means the device has not been queried yet. After the first SupportHLS call it holds
		/// the answer for every later call in the process.
		/// </summary>
		[NonSerialized]
		static bool? m_bSupportHLS;

		/// <summary>
		/// The chosen backend's own SupportHLS returns the value that selected it: true for the
		/// ExoPlayer component and false for the VideoView component.
		/// </summary>
		public static chocoIVideoPlayer AddComponent(GameObject go){
			if (SupportHLS ())
				return go.AddComponent<chocoVideoPlayer_Android_ExoPlayer> ();
			else
				return go.AddComponent<chocoVideoPlayer_Android_VideoView> ();
		}

		public static bool SupportHLS(){
			if (m_bSupportHLS != null)
				return (bool)m_bSupportHLS;

			AndroidJavaClass activityClass = new AndroidJavaClass ("com.dalberix.chocovideo.chocoVideoActivity");
			bool support = activityClass.CallStatic<bool>("SupportMimeType" , "audio/mp4a-latm");
			m_bSupportHLS = support;
			Debug.Log (String.Concat("support mp4audio = " , support , "(" , m_bSupportHLS , ")" ));

			return (bool)m_bSupportHLS;
		}
	}
	
	public sealed class chocoVideoPlayer_Android_ExoPlayer : MonoBehaviour , chocoIVideoPlayer
	{
		// java video player
		AndroidJavaObject m_VideoPlayer;
		
		void Awake()
		{
			m_VideoPlayer = new AndroidJavaObject("com.google.android.exoplayer.libplayer.ExoUnityPlayer" );
			// The Java side sends its messages back to the GameObject of this name.
			SafeCall("RegisterGameObject" , name);
		}
		
		/// <summary>
		/// When no Java object exists, this only creates one and the requested call is dropped.
		/// </summary>
		void SafeCall(string method, params object[] args)
		{
			if (m_VideoPlayer != null) {
				m_VideoPlayer.CallStatic (method, args);
			} else {
				m_VideoPlayer = new AndroidJavaObject("com.google.android.exoplayer.libplayer.ExoUnityPlayer" );

				if(m_VideoPlayer == null)
					Debug.LogError ("UnityPlayerActivity is not created. you check is a call 'Init' method");
			}
		}
		
		public void LoadVideo(string url, double startTime, double timeOutDuration)
		{
			bool isAsset = url.StartsWith("file://");
			if (isAsset) {
				url = url.Substring("file://".Length);
			}
			
			// Times are truncated to whole units by the long casts.
			SafeCall ("PlayVideo", url, isAsset, (long)startTime, (long)timeOutDuration);
		}

		public void CloseVideo() {}
		public bool SupportHLS() { return true; }
		public bool isReady() { return false; }
		public bool isPlaying() { return false; }
		public bool isFinished() { return true; }
		public void Play() {}
		public void Pause() {}
		public void Resume() {}
		public void Stop() {}
		public void SetVolume(float volume) {}
		public void SetPosition(float position) {}
		public float GetPosition() { return 0f; }
	}
	
	public sealed class chocoVideoPlayer_Android_VideoView : MonoBehaviour , chocoIVideoPlayer
	{
		// java video player
		AndroidJavaClass m_VideoPlayer;
		
		void Awake()
		{
			Setup();
		}
		
		void Setup()
		{
			m_VideoPlayer = new AndroidJavaClass ("com.dalberix.chocovideo.chocoVideoActivity");
			SafeCall ("RegisterGameObject", name);
		}
		
		/// <summary>
		/// Unlike the ExoPlayer version, this method retries setup and still makes the requested
		/// call once the handle exists. It logs and drops the call only when setup leaves the
		/// handle null.
		/// </summary>
		void SafeCall(string method, params object[] args)
		{
			if (m_VideoPlayer == null) {
				Setup();
				if(m_VideoPlayer == null)
				{
					Debug.LogError ("UnityPlayerActivity is not created. you check is a call 'Init' method");
					return;
				}
			}
			m_VideoPlayer.CallStatic (method, args);
		}
		
		public void LoadVideo(string url, double startTime, double timeOutDuration)
		{
			bool isAsset = url.StartsWith("file://");
			if (isAsset) {
				url = url.Substring("file://".Length);
			}
			
			// Makes two Java calls in order: first a progress title and message, then the same
			// PlayVideo arguments that the ExoPlayer backend sends.
			SafeCall ("SetProgress" , "LanraroMax" , "Je prépare la video...");
			SafeCall ("PlayVideo", url, isAsset, (long)startTime, (long)timeOutDuration);
		}

		public void CloseVideo() {}
		public bool SupportHLS() { return false; }
		public bool isReady() { return false; }
		public bool isPlaying() { return false; }
		public bool isFinished() { return true; }
		public void Play() {}
		public void Pause() {}
		public void Resume() {}
		public void Stop() {}
		public void SetVolume(float volume) {}
		public void SetPosition(float position) {}
		public float GetPosition() { return 0f; }
	}

}
