/*
 * Action node that writes its pan input to AudioSource.panStereo on execution; the port name
 * differs from the Unity property it sets.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Pan", "Sets the pan on an Audio Source.", UnityDocsFunction = "AudioSource-pan")]
    sealed class AudioSourceSetPan : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// Range(-1, 1) marks the stereo span, where Unity treats -1 as full left and 1 as full
        /// right; nothing here clamps the value.
        /// </summary>
        [Range(-1f, 1f)]
        [ScriptPort("pan", "The pan value to set for the Audio Source.")]
            InputPort<float> pan = new InputPort<float>();
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            if (audioSource != null)
            {
                audioSource.panStereo = this.pan.GetValue();
            }

            // Completes the node even when no source was supplied.
            SetAsDone();
        }
    }
}
