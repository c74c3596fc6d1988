using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that gets the volume from an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Get/Get AudioSource Volume",
        "Gets the volume from an Audio Source.",
        UnityDocsFunction = "AudioSource-volume"
        )]
    internal sealed class AudioSourceGetVolume : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("volume", "The resulting volume from the Audio Source.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            if(audioSource != null) {
                result.Value = audioSource.volume;
            }
            else {
                result.Value = 0;
            }
            SetAsDone();
        }
    }
}
