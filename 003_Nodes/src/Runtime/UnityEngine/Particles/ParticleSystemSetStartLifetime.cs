using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start lifetime on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartLifetime", "Sets the start lifetime on a Particle System.", UnityDocsFunction = "ParticleSystem-startLifetime")]
    internal sealed class ParticleSystemSetStartLifetime : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startLifetime = (ParticleSystem.MinMaxCurve)startLifetime.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start lifetime value to set for the Particle System.
        /// </summary>
        [ScriptPort("startLifetime", "The start lifetime value to set for the Particle System.")]
        private InputPort<float> startLifetime = new InputPort<float>();
    }
}
