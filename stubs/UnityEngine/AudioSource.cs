// Part of the Unity stand-in: AudioSource. No sound is output: Play sets isPlaying, time advances with the frames
// (unscaled time, times the pitch) and the source stops at the clip's end unless it loops.
using System;

namespace UnityEngine
{
	public sealed partial class AudioSource : Behaviour
	{
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_StartedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float dopplerLevel { get; set; } = 1f;

		public bool isPlaying { get { Advance(); return m_Playing && !m_Paused; } }

		/// <summary>The play position in seconds.</summary>
		public float time
		{
			get { Advance(); return m_Time; }
			set
			{
				m_Time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f;
				m_StartedAt = Time.unscaledTime;
			}
		}

		/// <summary>Moves the play position on by the time passed since it was last brought up to date.</summary>
		private void Advance()
		{
			float now = Time.unscaledTime;
			if (m_Playing && !m_Paused && clip != null)
			{
				m_Time += (now - m_StartedAt) * pitch;
				float length = clip.length;
				if (m_Time >= length)
				{
					if (loop && length > 0f) m_Time %= length;
					else { m_Time = 0f; m_Playing = false; }
				}
			}
			m_StartedAt = now;
		}

		public void Play()
		{
			if (clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
			m_StartedAt = Time.unscaledTime;
		}

		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; }
		public void Pause() { Advance(); m_Paused = true; }
		public void UnPause() { Advance(); m_Paused = false; }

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
