/*
 * On execution, writes the spread port's float to the AudioSource's spread property, then signals
 * that the action is done.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource Spread", "Sets the spread on an Audio Source.", UnityDocsFunction = "AudioSource-spread")]
    sealed class AudioSourceSetSpread : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        /// <summary>
        /// Range(0, 360) expresses degrees; the port has no explicit initial value, and nothing
        /// here clamps what arrives.
        /// </summary>
        [Range(0f, 360f)]
        [ScriptPort("spread", "The spread value to set for the Audio Source.")]
            InputPort<float> spread = new InputPort<float>();
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // A missing or destroyed source makes the node do nothing except complete.
            if (audioSource != null)
            {
                audioSource.spread = this.spread.GetValue();
            }

            SetAsDone();
        }
    }
}
