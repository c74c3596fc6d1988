/*
 * Reports whether the input AudioClip's audio data has finished loading, outputting false for a
 * null clip, and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/AudioClip/Get AudioClip IsReadyToPlay", "Returns if the Audio Clip is ready to play.", UnityDocsFunction = "AudioClip-isReadyToPlay")]
	sealed class AudioClipGetIsReadyToPlay : ScriptAction
	{
		[ScriptPort("audioClip", "The Audio Clip.")]
		InputPort<AudioClip> audioClip = new InputPort<AudioClip>();

		[ScriptPort("isReadyToPlay", "If the audio clip is ready to play.")]
		OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
        {
            var ac = audioClip.GetValue();
			// Only AudioDataLoadState.Loaded counts as ready, so Unloaded, Loading and Failed all
			// give false, the same as a null clip.
			if (ac != null)
                result.Value = (ac.loadState == AudioDataLoadState.Loaded);
            else
                result.Value = false;
            SetAsDone();
        }
    }
}
