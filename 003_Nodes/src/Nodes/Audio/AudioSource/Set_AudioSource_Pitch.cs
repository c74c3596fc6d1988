/*
 * Executes by reading an AudioSource and a pitch float from its ports, assigning the float to the
 * source's pitch, and finishing afterward.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Pitch", "Sets the pitch on an Audio Source.", UnityDocsFunction = "AudioSource-pitch")]
    sealed class AudioSourceSetPitch : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// Range(-3, 3) admits negative values; the port starts at 1, Unity's normal playback
        /// pitch.
        /// </summary>
        [Range(-3f, 3f)]
        [ScriptPort("pitch", "The pitch value to set for the Audio Source.")]
            InputPort<float> pitch = new InputPort<float>(1f);
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            if (audioSource != null)
            {
                audioSource.pitch = this.pitch.GetValue();
            }

            // Reached whether or not the source was present, so the node always completes.
            SetAsDone();
        }
    }
}
