// Part of the Unity stand-in: AnimationCurve, a curve of keyframes evaluated with Hermite interpolation.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        private Keyframe[] keyframes;

        public Keyframe[] keys { get { return (Keyframe[])keyframes.Clone(); } set { keyframes = value != null ? (Keyframe[])value.Clone() : new Keyframe[0]; Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time)); } }
        public int length { get { return keyframes.Length; } }
        public Keyframe this[int index] { get { return keyframes[index]; } }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keyframes.Length == 0) return 0f;
            if (time <= keyframes[0].time) return keyframes[0].value;
            Keyframe last = keyframes[keyframes.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (keyframes[i].time < time) i++;
            Keyframe a = keyframes[i - 1], b = keyframes[i];
            float dt = b.time - a.time;
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }

        /// <summary>
        /// Unlike Unity, this stub adds a second key when one already sits at that time, where
        /// Unity adds none and returns -1. The new key also gets zero tangents, where Unity
        /// computes smooth ones.
        /// </summary>
        public int AddKey(float time, float value)
        {
            Keyframe[] copy = new Keyframe[keyframes.Length + 1];
            keyframes.CopyTo(copy, 0);
            copy[keyframes.Length] = new Keyframe(time, value);
            keys = copy;
            return Array.FindIndex(keyframes, k => k.time == time);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
