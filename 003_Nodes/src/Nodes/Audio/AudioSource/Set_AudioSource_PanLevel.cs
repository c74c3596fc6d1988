/*
 * When run, takes the panLevel port value, assigns it to the AudioSource's spatialBlend, then
 * marks the node done.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource PanLevel", "Sets the pan level on an Audio Source.", UnityDocsFunction = "AudioSource-panLevel")]
    sealed class AudioSourceSetPanLevel : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// Range(0, 1) matches spatialBlend's span in Unity, 0 fully 2D and 1 fully 3D; the
        /// constructor's 1 starts the port at fully 3D.
        /// </summary>
        [Range(0f, 1f)]
        [ScriptPort("panLevel", "The pan level value to set for the Audio Source.")]
            InputPort<float> panLevel = new InputPort<float>(1f);
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // Null or destroyed sources are skipped silently, and SetAsDone still runs.
            if (audioSource != null)
            {
                audioSource.spatialBlend = this.panLevel.GetValue();
            }

            SetAsDone();
        }
    }
}
