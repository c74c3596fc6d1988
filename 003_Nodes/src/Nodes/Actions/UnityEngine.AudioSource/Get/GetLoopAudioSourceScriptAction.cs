/*
 * Copies the loop flag of the AudioSource from the input port to the loop output port on
 * execution, finishing the action in every case.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the loop from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Loop",
        "Gets the loop from an Audio Source.",
        UnityDocsFunction = "AudioSource-loop"
        )]
    internal sealed class AudioSourceGetLoop : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("loop", "The resulting loop from the Audio Source.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // A null source yields false on the output, the same value as a source that does not
            // loop, so the two cases cannot be told apart from the output alone.
            if(audioSource != null) {
                result.Value = audioSource.loop;
            }
            else {
                result.Value = false;
            }
            SetAsDone();
        }
    }
}
