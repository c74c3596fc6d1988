/*
 * Reads the spread of the input AudioSource into the spread output port when executed, writing 0
 * if no source is given, then finishes.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the spread from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Spread",
        "Gets the spread from an Audio Source.",
        UnityDocsFunction = "AudioSource-spread"
        )]
    internal sealed class AudioSourceGetSpread : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("spread", "The resulting spread from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // spread is Unity's 3D speaker spread angle in degrees, from 0 to 360, and the 0
            // fallback matches its default value.
            if(audioSource != null) {
                result.Value = audioSource.spread;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
