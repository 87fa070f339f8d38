namespace Dalberix
{
	/// <summary>
	/// A video player backend; chocoVideoPlayer forwards every call to one of these.
	/// </summary>
	public interface chocoIVideoPlayer
	{
		void LoadVideo(string url, double startTime, double timeOutDuration);
		void CloseVideo();
		bool SupportHLS();
		bool isReady();
		bool isPlaying();
		bool isFinished();
		void Play();
		void Pause();
		void Resume();
		void Stop();
		void SetVolume(float volume);
		void SetPosition(float position);
		float GetPosition();
	}
}
