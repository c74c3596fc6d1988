/*
 * Reads whether a particle system is playing and publishes it as a bool, or publishes false when
 * no system is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem IsPlaying", "Gets the is playing from a Particle System.", UnityDocsFunction = "ParticleSystem-isPlaying")]
    internal sealed class ParticleSystemGetIsPlaying : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("isPlaying", "The resulting is playing from the Particle System.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();

            // A destroyed system also counts as null under Unity's overloaded comparison.
            if (particleSystem != null)
            {
                this.result.Value = particleSystem.isPlaying;
            }
            else
            {
                // False also describes a live system that is not playing, so the output alone does
                // not show whether a system was present.
                this.result.Value = false;
            }

            base.SetAsDone();
        }
    }
}
