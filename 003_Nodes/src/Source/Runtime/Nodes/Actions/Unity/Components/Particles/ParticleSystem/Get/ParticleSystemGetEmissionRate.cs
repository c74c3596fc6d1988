/*
 * Reads the constant emission rate over time from a particle system's emission module and
 * publishes it as a float, or publishes 0 when no system is supplied.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem EmissionRate", "Gets the emission rate from a Particle System.", UnityDocsFunction = "ParticleSystem-emissionRate")]
    internal sealed class ParticleSystemGetEmissionRate : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("emissionRate", "The resulting emission rate from the Particle System.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            if (particleSystem != null)
            {
                // Only the MinMaxCurve's constant field is read; the curve is not evaluated, so
                // for curve or random modes only the stored constant is reported.
                this.result.Value = particleSystem.emission.rateOverTime.constant;
            }
            else
            {
                // The zero fallback looks the same on the output as a system that emits nothing
                // over time.
                this.result.Value = 0.0f;
            }

            base.SetAsDone();
        }
    }
}
