/*
 * Reads the loop flag from a particle system's main module and publishes it as a bool, or
 * publishes false when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem Loop", "Gets the loop from a Particle System.", UnityDocsFunction = "ParticleSystem-loop")]
    internal sealed class ParticleSystemGetLoop : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("loop", "The resulting loop from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.main.loop;
            }
            else
            {
                // False also describes a live system that does not loop, so the output alone does
                // not show whether a system was present.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
