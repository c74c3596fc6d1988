/*
 * Reads the mute flag of the input AudioSource into the mute output port when executed and then
 * finishes the action.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the mute from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Mute",
        "Gets the mute from an Audio Source.",
        UnityDocsFunction = "AudioSource-mute"
        )]
    internal sealed class AudioSourceGetMute : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("mute", "The resulting mute from the Audio Source.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // The false written for a missing source is the same value an unmuted source gives, so
            // this output alone does not show whether a source was supplied.
            if(audioSource != null) {
                result.Value = audioSource.mute;
            }
            else {
                result.Value = false;
            }
            SetAsDone();
        }
    }
}
