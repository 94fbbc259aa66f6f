// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity 4): sounds play for their clip's length in game time and sound nothing.
namespace UnityEngine
{
	public sealed partial class AudioClip : Object
	{
		// composers give blank clips a length
		public float length { get; set; }
	}

	public sealed partial class AudioListener : Behaviour
	{
	}

	public sealed partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, time;
		public bool loop, playOnAwake = true;
		bool playing, paused, awoken;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			awoken = true;
			if (!paused) time = 0;
			paused = false;
			playing = clip != null && clip.length > 0;
		}

		public void Stop() { playing = paused = false; time = 0; }

		public void Pause() { paused = playing; }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineUpdate()
		{
			if (!awoken) {
				awoken = true;
				if (playOnAwake && enabled) Play();
			}
			if (!isPlaying || !enabled) return;
			time += Engine.FrameTime;
			if (clip != null && time < clip.length) return;
			if (loop && clip != null && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}
}
