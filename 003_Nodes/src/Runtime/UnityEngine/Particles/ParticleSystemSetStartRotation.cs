using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start rotation on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartRotation", "Sets the start rotation on a Particle System.", UnityDocsFunction = "ParticleSystem-startRotation")]
    internal sealed class ParticleSystemSetStartRotation : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startRotation = (ParticleSystem.MinMaxCurve)startRotation.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start rotation value to set for the Particle System.
        /// </summary>
        [ScriptPort("startRotation", "The start rotation value to set for the Particle System.")]
        private InputPort<float> startRotation = new InputPort<float>();
    }
}
