/*
 * When executed, reads the target AudioSource and a bool, sets the source's mute flag to that
 * bool, and signals completion.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Mute", "Sets the mute on an Audio Source.", UnityDocsFunction = "AudioSource-mute")]
    sealed class AudioSourceSetMute : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        [ScriptPort("mute", "The mute value to set for the Audio Source.")]
            InputPort<bool> mute = new InputPort<bool>();
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // A null or destroyed source makes the node a no-op rather than throwing.
            if (audioSource != null)
            {
                audioSource.mute = this.mute.GetValue();
            }

            // Runs unconditionally, so a missing source never leaves the node unfinished.
            SetAsDone();
        }
    }
}
