// Stand-in for UnityEngine.AudioSource (Unity engine); written from the game's calls.
// No sound is made: a playing source counts its play time in unscaled time, and isPlaying turns
// false once its clip's length has passed (at once for a clip of length 0), unless it loops.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		bool playing;
		float played;

		public bool isPlaying => playing && clip != null && (loop || played < clip.length);

		public void Play()
		{
			played = 0;
			playing = true;
		}

		public void Stop() => playing = false;

		void Update()
		{
			if (isPlaying) played += Time.unscaledDeltaTime * Mathf.Abs(pitch);
		}

		void OnDisable() => Stop();
	}
}
