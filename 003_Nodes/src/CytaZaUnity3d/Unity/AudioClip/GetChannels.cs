/*
 * Outputs the channel count of the input AudioClip, or 0 when no clip is supplied, and then calls
 * SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/AudioClip/Get AudioClip Channels", "Returns the channel count of an Audio Clip.", UnityDocsFunction = "AudioClip-channels")]
	sealed class AudioClipGetChannels : ScriptAction
	{
		[ScriptPort("audioClip", "The Audio Clip.")]
		InputPort<AudioClip> audioClip = new InputPort<AudioClip>();

		[ScriptPort("channelCount", "The channel count.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            var ac = audioClip.GetValue();
            // A null clip gives 0, which no real clip has, so downstream nodes can use 0 to detect
            // a missing input; for example, a stereo clip gives 2.
            if (ac != null)
                result.Value = ac.channels;
            else
                result.Value = 0;
            SetAsDone();
        }
    }
}
