/*
 * Action node that, when run, copies a bool from its loop port onto an AudioSource's loop flag,
 * then marks itself done.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Loop", "Sets the loop on an Audio Source.", UnityDocsFunction = "AudioSource-loop")]
    sealed class AudioSourceSetLoop : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        [ScriptPort("loop", "The loop value to set for the Audio Source.")]
            InputPort<bool> loop = new InputPort<bool>();
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // A missing source, or one destroyed under Unity's null rules, skips the write without
            // error.
            if (audioSource != null)
            {
                audioSource.loop = this.loop.GetValue();
            }

            // Called after the check on every path, so the node completes whether or not anything
            // was set.
            SetAsDone();
        }
    }
}
