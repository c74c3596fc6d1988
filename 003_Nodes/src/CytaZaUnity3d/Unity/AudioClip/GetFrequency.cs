/*
 * Outputs the sample rate in hertz of the input AudioClip, or 0 when the clip is null, and then
 * calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/AudioClip/Get AudioClip Frequency", "Returns the frequency of an Audio Clip.", UnityDocsFunction = "AudioClip-frequency")]
	sealed class AudioClipGetFrequency : ScriptAction
	{
		[ScriptPort("audioClip", "The Audio Clip.")]
		InputPort<AudioClip> audioClip = new InputPort<AudioClip>();

		[ScriptPort("frequency", "The audio frequency rate.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            var ac = audioClip.GetValue();
            // For example, a clip recorded at 44100 Hz outputs 44100, while a null input outputs 0
            // without any exception.
            if (ac != null)
                result.Value = ac.frequency;
            else
                result.Value = 0;
            SetAsDone();
        }
    }
}
