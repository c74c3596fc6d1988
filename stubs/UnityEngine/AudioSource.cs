// Part of the Unity stand-in: stands in for UnityEngine.AudioSource. No sound is made: Play sets isPlaying, time runs
// with the frames' time from then on, and the source stops at the clip's end unless it loops.
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed partial class AudioSource : Behaviour
	{
		private bool m_Playing;
		private double m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		private double Elapsed => Time.timeAsDouble - m_StartTime;

		public bool isPlaying => m_Playing && clip != null && (loop || Elapsed < clip.length);

		public float time => isPlaying ? (float)(loop && clip.length > 0f ? Elapsed % clip.length : Elapsed) : 0f;

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.timeAsDouble;
		}

		/// <summary>Plays the clip once over what is playing; nothing is heard, the source's own clip and state stay.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}
}
