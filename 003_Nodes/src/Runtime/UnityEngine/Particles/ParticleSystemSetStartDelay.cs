using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start delay on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartDelay", "Sets the start delay on a Particle System.", UnityDocsFunction = "ParticleSystem-startDelay")]
    internal sealed class ParticleSystemSetStartDelay : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startDelay = (ParticleSystem.MinMaxCurve)startDelay.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start delay value to set for the Particle System.
        /// </summary>
        [ScriptPort("startDelay", "The start delay value to set for the Particle System.")]
        private InputPort<float> startDelay = new InputPort<float>();
    }
}
