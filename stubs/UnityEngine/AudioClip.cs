// Part of the Unity stand-in: AudioClip, its length and format (made with AudioClip.Create; no sound data).
using System;

namespace UnityEngine
{
	public sealed partial class AudioClip : Object
	{
		private AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}
}
