/*
 * Reads whether a particle system is stopped and publishes it as a bool, or publishes false when
 * no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem IsStopped", "Gets the is stopped from a Particle System.", UnityDocsFunction = "ParticleSystem-isStopped")]
    internal sealed class ParticleSystemGetIsStopped : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("isStopped", "The resulting is stopped from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.isStopped;
            }
            else
            {
                // Because the fallback is false, a missing system reads the same as one that is
                // still running.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
