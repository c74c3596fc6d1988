/*
 * Reads the random seed of a particle system and publishes it as an unsigned int, or publishes 0
 * when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem RandomSeed", "Gets the random seed from a Particle System.", UnityDocsFunction = "ParticleSystem-randomSeed")]
    internal sealed class ParticleSystemGetRandomSeed : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("randomSeed", "The resulting random seed from the Particle System.")]
        private OutputPort<uint> result = new OutputPort<uint>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.randomSeed;
            }
            else
            {
                // Zero is also a valid seed, so the fallback cannot be told apart from a live
                // system seeded with 0.
                this.result.Value = 0;
            }

            base.SetAsDone();
        }
    }
}
