/*
 * Outputs the sample count of the input AudioClip, or 0 for a null clip, and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/AudioClip/Get AudioClip Samples", "Returns the sample count of an Audio Clip.", UnityDocsFunction = "AudioClip-samples")]
	sealed class AudioClipGetSamples : ScriptAction
	{
		[ScriptPort("audioClip", "The Audio Clip.")]
		InputPort<AudioClip> audioClip = new InputPort<AudioClip>();

		[ScriptPort("sampleCount", "The sample count.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            var ac = audioClip.GetValue();
            // The count is per channel, so a 2-second stereo clip at 44100 Hz gives 88200, not
            // 176400.
            if (ac != null)
                result.Value = ac.samples;
            else
                result.Value = 0;
            SetAsDone();
        }
    }
}
