using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the play on awake on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem PlayOnAwake", "Sets the play on awake on a Particle System.", UnityDocsFunction = "ParticleSystem-playOnAwake")]
    internal sealed class ParticleSystemSetPlayOnAwake : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.playOnAwake = playOnAwake.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The play on awake value to set for the Particle System.
        /// </summary>
        [ScriptPort("playOnAwake", "The play on awake value to set for the Particle System.")]
        private InputPort<bool> playOnAwake = new InputPort<bool>();
    }
}
