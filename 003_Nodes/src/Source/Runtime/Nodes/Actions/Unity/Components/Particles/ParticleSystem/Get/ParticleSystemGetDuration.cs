/*
 * Reads the duration of a particle system from its main module and publishes it as a float, or
 * publishes 0 when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem Duration", "Gets the duration from a Particle System.", UnityDocsFunction = "ParticleSystem-duration")]
    internal sealed class ParticleSystemGetDuration : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("duration", "The resulting duration from the Particle System.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.main.duration;
            }
            else
            {
                // The zero fallback looks the same on the output as a real duration of 0.
                this.result.Value = 0.0f;
            }

            base.SetAsDone();
        }
    }
}
