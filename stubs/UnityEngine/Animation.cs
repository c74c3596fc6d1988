// Part of the Unity stand-in: the legacy Animation component: its clips by name and their play states (see
// AnimationState). Blending and sampling change no transforms; a queued clip starts when the playing ones end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public Bounds localBounds { get; set; }

		public AnimationState this[string name] => Find(name);

		private AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			return null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		/// <summary>Adds the part of the clip between two frames (at its frame rate) under a new name.</summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			AnimationClip part = new AnimationClip();
			part.name = newName;
			part.frameRate = clip.frameRate;
			part.wrapMode = clip.wrapMode;
			part.length = (lastFrame - firstFrame + (addLoopFrame ? 1 : 0)) / clip.frameRate;
			AddClip(part, newName);
		}

		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
		public int GetClipCount() { return m_States.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

		private AnimationState DefaultState()
		{
			if (clip == null) return null;
			foreach (AnimationState s in m_States) if (s.clip == clip) return s;
			AddClip(clip, clip.name);
			return Find(clip.name);
		}

		private void StopOthers(AnimationState playing, PlayMode mode)
		{
			foreach (AnimationState s in m_States)
			{
				if (s != playing && (mode == PlayMode.StopAll || s.layer == playing.layer)) s.enabled = false;
			}
		}

		private bool PlayState(AnimationState state, PlayMode mode)
		{
			if (state == null) return false;
			StopOthers(state, mode);
			if (state.wrapMode == WrapMode.Default) state.wrapMode = wrapMode;
			state.Start(0f);
			return true;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return PlayState(DefaultState(), mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode) { return PlayState(Find(animation), mode); }

		/// <summary>Fading is not animated: the clip plays at once at full weight.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = Find(animation);
			if (s == null) return;
			if (!s.enabled) s.Start(0f);
			s.weight = targetWeight;
		}

		/// <summary>Plays a copy of the clip once the playing clips end (at once with PlayNow).</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState source = Find(animation);
			if (source == null) return null;
			AnimationState copy = new AnimationState(source.clip, source.name + " - Queued Clone");
			copy.wrapMode = source.wrapMode == WrapMode.Default ? wrapMode : source.wrapMode;
			float delay = 0f;
			if (queue == QueueMode.CompleteOthers)
			{
				foreach (AnimationState s in m_States)
				{
					if (s.enabled && !s.Loops) delay = Math.Max(delay, (s.length - s.time) / (s.speed != 0f ? s.speed : 1f));
				}
			}
			else StopOthers(copy, mode);
			m_States.Add(copy);
			copy.Start(delay);
			return copy;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			return PlayQueued(animation, queue, mode);
		}

		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
		/// <summary>Nothing is animated, so there is nothing to sample.</summary>
		public void Sample() { }
		/// <summary>Layers are not blended, so there is nothing to sync.</summary>
		public void SyncLayer(int layer) { }

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}
}
