/*
 * Copies the input AudioSource's pitch into the pitch output port on execution, falling back to 0
 * when there is no source, and finishes in both cases.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the pitch from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Pitch",
        "Gets the pitch from an Audio Source.",
        UnityDocsFunction = "AudioSource-pitch"
        )]
    internal sealed class AudioSourceGetPitch : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("pitch", "The resulting pitch from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // The 0 fallback differs from Unity's default pitch of 1, so a graph that sees 0 here
            // with default settings is looking at an empty source port.
            if(audioSource != null) {
                result.Value = audioSource.pitch;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
