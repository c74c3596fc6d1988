/*
 * Publishes the AudioSource's spatialBlend on the panLevel output port when executed, or 0 when
 * the source is null, then finishes the action.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the spatialBlend from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource PanLevel",
        "Gets the pan level from an Audio Source.",
        UnityDocsFunction = "AudioSource-panLevel"
        )]
    internal sealed class AudioSourceGetPanLevel : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("panLevel", "The resulting pan level from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // spatialBlend runs from 0 for fully 2D to 1 for fully 3D, so the 0 written for a
            // missing source reads the same as a fully 2D source.
            if(audioSource != null) {
                result.Value = audioSource.spatialBlend;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
