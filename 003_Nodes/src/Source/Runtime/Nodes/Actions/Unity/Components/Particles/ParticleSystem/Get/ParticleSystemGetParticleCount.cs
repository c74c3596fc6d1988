/*
 * Publishes how many particles a particle system currently holds, read at the moment the node
 * runs, or publishes 0 when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem ParticleCount", "Gets the particle count from a Particle System.", UnityDocsFunction = "ParticleSystem-particleCount")]
    internal sealed class ParticleSystemGetParticleCount : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("particleCount", "The resulting particle count from the Particle System.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            if (particleSystem != null)
            {
                // This is the live count, not the limit from the main module, so it changes from
                // frame to frame.
                this.result.Value = particleSystem.particleCount;
            }
            else
            {
                // Zero is also the count for a live system with no particles, so the output alone
                // does not show whether a system was present.
                this.result.Value = 0;
            }

            base.SetAsDone();
        }
    }
}
