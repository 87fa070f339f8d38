// Stand-in for Mobile Movie Texture (namespace MMT): a movie player with no video. Play
// starts a movie that runs for `length` seconds of game time (IsPlaying meanwhile), then stops
// and raises onFinished.
using UnityEngine;

namespace MMT
{
	public delegate void OnFinished(MobileMovieTexture sender);

	public class MobileMovieTexture : MonoBehaviour
	{
		/// <summary>
		/// Running time of the movie in seconds.
		/// </summary>
		public float length = 3f;

		public event OnFinished onFinished;

		float m_Elapsed;

		public bool IsPlaying { get; private set; }

		public void Play()
		{
			m_Elapsed = 0f;
			IsPlaying = true;
			Debug.Log("[movie] play");
		}

		void Update()
		{
			if (!IsPlaying)
				return;
			m_Elapsed += Time.deltaTime;
			if (m_Elapsed < length)
				return;
			IsPlaying = false;
			Debug.Log("[movie] finished");
			if (onFinished != null)
				onFinished(this);
		}
	}
}
