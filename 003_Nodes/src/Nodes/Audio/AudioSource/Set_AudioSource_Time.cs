/*
 * Seeks an AudioSource by assigning the time port's float, Unity's playback position in seconds,
 * to the source's time, then marks completion.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Time", "Sets the time on an Audio Source.", UnityDocsFunction = "AudioSource-time")]
    sealed class AudioSourceSetTime : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// OnExecuted itself applies no check to the value it passes on.
        /// </summary>
        [AllowOnlyPositive]
        [ScriptPort("time", "The time value to set for the Audio Source.")]
            InputPort<float> time = new InputPort<float>();
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // Skipped for a null or destroyed source; SetAsDone still follows.
            if (audioSource != null)
            {
                audioSource.time = this.time.GetValue();
            }

            SetAsDone();
        }
    }
}
