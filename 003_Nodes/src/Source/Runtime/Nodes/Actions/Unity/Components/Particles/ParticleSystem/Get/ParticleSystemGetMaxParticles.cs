/*
 * Reads the particle limit from a particle system's main module and publishes it as an int, or
 * publishes 0 when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem MaxParticles", "Gets the max particles from a Particle System.", UnityDocsFunction = "ParticleSystem-maxParticles")]
    internal sealed class ParticleSystemGetMaxParticles : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("maxParticles", "The resulting max particles from the Particle System.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.main.maxParticles;
            }
            else
            {
                // Zero is also a possible limit on a live system, so the fallback cannot be told
                // apart from it.
                this.result.Value = 0;
            }

            base.SetAsDone();
        }
    }
}
