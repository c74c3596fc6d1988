using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the playback speed on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem PlaybackSpeed", "Sets the playback speed on a Particle System.", UnityDocsFunction = "ParticleSystem-playbackSpeed")]
    internal sealed class ParticleSystemSetPlaybackSpeed : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.simulationSpeed = playbackSpeed.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The playback speed value to set for the Particle System.
        /// </summary>
        [ScriptPort("playbackSpeed", "The playback speed value to set for the Particle System.")]
        private InputPort<float> playbackSpeed = new InputPort<float>();
    }
}
