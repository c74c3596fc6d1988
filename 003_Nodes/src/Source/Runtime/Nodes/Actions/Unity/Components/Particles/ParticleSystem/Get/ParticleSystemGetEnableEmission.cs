/*
 * Reads whether a particle system's emission module is enabled and publishes it as a bool, or
 * publishes false when no system is supplied.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem EnableEmission", "Gets the enable emission from a Particle System.", UnityDocsFunction = "ParticleSystem-enableEmission")]
    internal sealed class ParticleSystemGetEnableEmission : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("enableEmission", "The resulting enable emission from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.emission.enabled;
            }
            else
            {
                // False also describes a live system with emission switched off, so the output
                // alone does not show whether a system was present.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
