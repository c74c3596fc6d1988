/*
 * Graph action node that, when executed, reads an AudioSource and a float from its input ports,
 * writes the float to the source's dopplerLevel, then reports completion.
 */
namespace CytaZa.Audio
{
    using UnityEngine;

    [ScriptNode("Actions/Unity/Components/AudioSource/Set/Set AudioSource DopplerLevel", "Sets the doppler level on an Audio Source.", UnityDocsFunction = "AudioSource-dopplerLevel")]
    sealed class AudioSourceSetDopplerLevel : ScriptAction
    {
        [ScriptPort("audioSource", "The Audio Source.")]
            InputPort<AudioSource> audioSource = new InputPort<AudioSource>();
        [Range(0f, 5f)]
        [ScriptPort("dopplerLevel", "The doppler level value to set for the Audio Source.")]
            InputPort<float> dopplerLevel = new InputPort<float>(1f);
        protected override void OnExecuted()
        {
            var audioSource = this.audioSource.GetValue();
            // Unity's overloaded null check also treats a destroyed component as null, so either
            // case skips the write.
            if (audioSource != null)
            {
                audioSource.dopplerLevel = this.dopplerLevel.GetValue();
            }

            // Reached on both paths, so the node finishes even when no source was given.
            SetAsDone();
        }
    }
}
