/*
 * Reads isPlaying from the AudioSource on the input port and publishes it on the isPlaying output
 * port each time the action executes, then finishes.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the isPlaying from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource IsPlaying",
        "Gets the is playing from an Audio Source.",
        UnityDocsFunction = "AudioSource-isPlaying"
        )]
    internal sealed class AudioSourceGetIsPlaying : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("isPlaying", "The resulting is playing from the Audio Source.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // With no source the output is still written, as false, so a downstream node reads a
            // value here rather than one left from an earlier run; SetAsDone runs in both
            // branches.
            if(audioSource != null) {
                result.Value = audioSource.isPlaying;
            }
            else {
                result.Value = false;
            }
            SetAsDone();
        }
    }
}
