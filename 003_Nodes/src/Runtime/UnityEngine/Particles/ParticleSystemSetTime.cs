using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the time on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem Time", "Sets the time on a Particle System.", UnityDocsFunction = "ParticleSystem-time")]
    internal sealed class ParticleSystemSetTime : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                particleSystem.time = time.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The time value to set for the Particle System.
        /// </summary>
        [ScriptPort("time", "The time value to set for the Particle System.")]
        private InputPort<float> time = new InputPort<float>();
    }
}
