/*
 * Publishes the playback position of the input AudioSource, in seconds, on the time output port,
 * or 0 when no source is set, then finishes.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the time from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Time",
        "Gets the time from an Audio Source.",
        UnityDocsFunction = "AudioSource-time"
        )]
    internal sealed class AudioSourceGetTime : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("time", "The resulting time from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // A missing source and a source at the start of its clip both give 0, so the output
            // alone does not show which case occurred.
            if(audioSource != null) {
                result.Value = audioSource.time;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
