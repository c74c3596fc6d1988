/*
 * Reads the play on awake flag from a particle system's main module and publishes it as a bool, or
 * publishes false when no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem PlayOnAwake", "Gets the play on awake from a Particle System.", UnityDocsFunction = "ParticleSystem-playOnAwake")]
    internal sealed class ParticleSystemGetPlayOnAwake : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("playOnAwake", "The resulting play on awake from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.main.playOnAwake;
            }
            else
            {
                // False also describes a live system that does not play on awake, so the output
                // alone does not show whether a system was present.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
