// Part of the Unity stand-in: AnimationState, the play state of a clip in an Animation component. Its time runs with
// the frames (scaled time, times its speed) from when it was played; a clip that does not loop stops at its end.
using System;

namespace UnityEngine
{
	public sealed partial class AnimationState
	{
		internal bool m_Playing;
		internal float m_StartedAt;
		internal float m_Time;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public AnimationClip clip { get; }
		public string name { get; set; }
		public float length => clip != null ? clip.length : 0f;
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { Advance(); return m_Playing; } set { Advance(); m_Playing = value; } }

		public float time
		{
			get { Advance(); return m_Time; }
			set { Advance(); m_Time = value; }
		}

		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal bool Loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever;

		internal void Start(float delay)
		{
			m_Playing = true;
			m_Time = 0f;
			m_StartedAt = Time.time + delay;
			weight = 1f;
		}

		private void Advance()
		{
			float now = Time.time;
			if (m_Playing && now > m_StartedAt)
			{
				m_Time += (now - m_StartedAt) * speed;
				if (!Loops && m_Time >= length) { m_Playing = false; m_Time = 0f; }
			}
			if (now > m_StartedAt) m_StartedAt = now;
		}
	}
}
