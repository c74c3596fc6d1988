using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start size on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartSize", "Sets the start size on a Particle System.", UnityDocsFunction = "ParticleSystem-startSize")]
    internal sealed class ParticleSystemSetStartSize : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startSize = (ParticleSystem.MinMaxCurve)startSize.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start size value to set for the Particle System.
        /// </summary>
        [ScriptPort("startSize", "The start size value to set for the Particle System.")]
        private InputPort<float> startSize = new InputPort<float>();
    }
}
