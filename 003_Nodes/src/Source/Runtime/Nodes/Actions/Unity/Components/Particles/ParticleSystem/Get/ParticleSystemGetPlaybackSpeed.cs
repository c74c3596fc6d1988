/*
 * Publishes the main module's simulationSpeed of a particle system on the playback speed output,
 * or publishes 0 when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem PlaybackSpeed", "Gets the playback speed from a Particle System.", UnityDocsFunction = "ParticleSystem-playbackSpeed")]
    internal sealed class ParticleSystemGetPlaybackSpeed : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("playbackSpeed", "The resulting playback speed from the Particle System.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.main.simulationSpeed;
            }
            else
            {
                // Zero is also a possible simulation speed on a live system, so the fallback
                // cannot be told apart from it.
                this.result.Value = 0.0f;
            }

            base.SetAsDone();
        }
    }
}
