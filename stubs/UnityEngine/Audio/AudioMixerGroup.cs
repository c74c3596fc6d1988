// Part of the Unity stand-in: stands in for UnityEngine.Audio.AudioMixerGroup, an output channel of an audio mixer.
namespace UnityEngine.Audio
{
	public partial class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}
}
