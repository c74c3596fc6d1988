using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start color on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartColor", "Sets the start color on a Particle System.", UnityDocsFunction = "ParticleSystem-startColor")]
    internal sealed class ParticleSystemSetStartColor : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startColor = (ParticleSystem.MinMaxGradient)startColor.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start color value to set for the Particle System.
        /// </summary>
        [ScriptPort("startColor", "The start color value to set for the Particle System.")]
        private InputPort<Color> startColor = new InputPort<Color>();
    }
}
