// Part of the Unity stand-in: stands in for UnityEngine.AudioSource. No sound is made: Play sets isPlaying, time runs
// with the frames' time from then on (from the time set before Play, else from 0), Pause holds it until UnPause, and the
// source stops at the clip's end unless it loops. Setting time moves the play position; time runs pitch times as fast;
// the other settings are kept.
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed partial class AudioSource : Behaviour
	{
		private bool m_Playing;
		private bool m_Paused;
		private double m_StartTime;
		private float m_Position;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		private float m_Pitch = 1f;
		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				float position = time;
				bool playing = isPlaying;
				m_Pitch = value;
				if (playing) m_StartTime = StartFor(position);
			}
		}
		public bool mute { get; set; }
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		private double Elapsed => (Time.timeAsDouble - m_StartTime) * m_Pitch;

		/// <summary>The start time from which the play position is the given one at the current pitch.</summary>
		private double StartFor(double position) => Time.timeAsDouble - (m_Pitch != 0f ? position / m_Pitch : 0.0);

		public bool isPlaying => m_Playing && !m_Paused && clip != null && (loop || Elapsed < clip.length);

		public float time
		{
			get
			{
				if (m_Paused) return m_Position;
				if (isPlaying) return (float)(loop && clip.length > 0f ? Elapsed % clip.length : Elapsed);
				return m_Playing ? 0f : m_Position;
			}
			set
			{
				if (isPlaying) m_StartTime = StartFor(value);
				else m_Position = value;
			}
		}

		public void Play()
		{
			m_StartTime = StartFor(m_Paused ? 0f : m_Position);
			m_Playing = true;
			m_Paused = false;
			m_Position = 0f;
		}

		/// <summary>Plays the clip once over what is playing; nothing is heard, the source's own clip and state stay.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Position = 0f;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			m_Position = time;
			m_Paused = true;
		}

		public void UnPause()
		{
			if (!m_Paused) return;
			m_StartTime = StartFor(m_Position);
			m_Paused = false;
			m_Position = 0f;
		}

		/// <summary>Plays a clip from a new "One shot audio" GameObject at the position, destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.spatialBlend = 1f;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
	}
}
