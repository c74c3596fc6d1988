/*
 * Reads the gravity modifier from a particle system's main module and publishes it as a float, or
 * publishes 0 when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem GravityModifier", "Gets the gravity modifier from a Particle System.", UnityDocsFunction = "ParticleSystem-gravityModifier")]
    internal sealed class ParticleSystemGetGravityModifier : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("gravityModifier", "The resulting gravity modifier from the Particle System.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            if (particleSystem != null)
            {
                // Only the constant field of the MinMaxCurve is read; curve and random modes are
                // not evaluated.
                this.result.Value = particleSystem.main.gravityModifier.constant;
            }
            else
            {
                // Zero is also the value for a system that ignores gravity, so the fallback cannot
                // be told apart from it.
                this.result.Value = 0.0f;
            }

            base.SetAsDone();
        }
    }
}
