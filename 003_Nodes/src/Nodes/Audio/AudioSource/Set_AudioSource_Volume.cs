/*
 * Action node that, when executed, assigns its volume port value to an AudioSource's volume, then
 * reports itself done.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Volume", "Sets the volume on an Audio Source.", UnityDocsFunction = "AudioSource-volume")]
    sealed class AudioSourceSetVolume : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// Range(0, 1) spans silence to full volume; the port starts at 1, full volume.
        /// </summary>
        [Range(0f, 1f)]
        [ScriptPort("volume", "The volume value to set for the Audio Source.")]
            InputPort<float> volume = new InputPort<float>(1f);
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // A null or destroyed source is skipped, yet the node still completes below.
            if (audioSource != null)
            {
                audioSource.volume = this.volume.GetValue();
            }

            SetAsDone();
        }
    }
}
