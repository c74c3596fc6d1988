/*
 * Outputs the length in seconds of the input AudioClip, or 0 for a null clip, and then calls
 * SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/AudioClip/Get AudioClip Length", "Returns the length in seconds of an Audio Clip.", UnityDocsFunction = "AudioClip-length")]
	sealed class AudioClipGetLength : ScriptAction
	{
		[ScriptPort("audioClip", "The Audio Clip.")]
		InputPort<AudioClip> audioClip = new InputPort<AudioClip>();

		[ScriptPort("length", "The length in seconds.")]
		OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
        {
            var ac = audioClip.GetValue();
            // The length is the sample count divided by the frequency, so 88200 samples at 44100
            // Hz gives 2 seconds.
            if (ac != null)
                result.Value = ac.length;
            else
                result.Value = 0f;
            SetAsDone();
        }
    }
}
