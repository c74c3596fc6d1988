// Part of the Unity stand-in: AnimationClip, a clip's length, frame rate and wrap mode (no curves are played).
using System;

namespace UnityEngine
{
	public sealed partial class AnimationClip : Object
	{
		/// <summary>
		/// Settable here; in Unity length is read-only.
		/// </summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
	}
}
