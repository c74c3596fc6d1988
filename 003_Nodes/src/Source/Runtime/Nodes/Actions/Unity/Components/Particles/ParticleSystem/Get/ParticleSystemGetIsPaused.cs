/*
 * Reads whether a particle system is paused and publishes it as a bool, or publishes false when no
 * system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem IsPaused", "Gets the is paused from a Particle System.", UnityDocsFunction = "ParticleSystem-isPaused")]
    internal sealed class ParticleSystemGetIsPaused : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("isPaused", "The resulting is paused from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.isPaused;
            }
            else
            {
                // False also describes a live system that is not paused, so the output alone does
                // not show whether a system was present.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
