using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the random seed on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem RandomSeed", "Sets the random seed on a Particle System.", UnityDocsFunction = "ParticleSystem-randomSeed")]
    internal sealed class ParticleSystemSetRandomSeed : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                particleSystem.randomSeed = randomSeed.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The random seed value to set for the Particle System.
        /// </summary>
        [ScriptPort("randomSeed", "The random seed value to set for the Particle System.")]
        private InputPort<uint> randomSeed = new InputPort<uint>();
    }
}
