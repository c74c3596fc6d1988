/*
 * Publishes the AudioSource's panStereo value on the pan output port when executed, or 0 when no
 * source is connected, then finishes.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the panStereo from an audio source..
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Pan",
        "Gets the pan from an Audio Source.",
        UnityDocsFunction = "AudioSource-pan"
        )]
    internal sealed class AudioSourceGetPan : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("pan", "The resulting pan from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // panStereo is Unity's stereo pan, from -1 for full left to 1 for full right, so the 0
            // written for a missing source reads the same as a centred source.
            if(audioSource != null) {
                result.Value = audioSource.panStereo;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
