using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the start speed on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem StartSpeed", "Sets the start speed on a Particle System.", UnityDocsFunction = "ParticleSystem-startSpeed")]
    internal sealed class ParticleSystemSetStartSpeed : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.startSpeed = (ParticleSystem.MinMaxCurve)startSpeed.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The start speed value to set for the Particle System.
        /// </summary>
        [ScriptPort("startSpeed", "The start speed value to set for the Particle System.")]
        private InputPort<float> startSpeed = new InputPort<float>();
    }
}
