/*
 * Assigns the clip from the clip input port to the AudioSource from the audioSource input port
 * when executed, skipping the assignment if the source is null.
 */
using UnityEngine;

namespace CytaZa.Audio {
    /// <summary>
    /// Script action that sets the clip on an audio source.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Clip",
        "Sets the clip on an Audio Source.",
        UnityDocsFunction = "AudioSource-clip"
        )]
    internal sealed class AudioSourceSetClip : ScriptAction {

        [ScriptPort("audioSource", "The Audio Source.")]
        private InputPort<AudioSource> audioSource = new InputPort<AudioSource>();

        [ScriptPort("clip", "The clip value to set for the Audio Source.")]
        [AllowNull]
        private InputPort<AudioClip> clip = new InputPort<AudioClip>();

        protected override void OnExecuted() {
            var audioSource = this.audioSource.GetValue();
            // Only the source is null-checked, so a null clip is assigned as it is and leaves the
            // source with no clip; SetAsDone runs either way.
            if(audioSource != null) {
                audioSource.clip = clip.GetValue();
            }
            SetAsDone();
        }
    }
}
