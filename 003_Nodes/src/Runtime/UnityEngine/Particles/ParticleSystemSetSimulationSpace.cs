using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the simulation space on a Particle System.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem SimulationSpace", "Sets the simulation space on a Particle System.", UnityDocsFunction = "ParticleSystem-simulationSpace")]
    internal sealed class ParticleSystemSetSimulationSpace : ScriptAction
    {
        protected override void OnExecuted()
        {
            ParticleSystem particleSystem = this.particleSystem.GetValue();
            if (particleSystem != null)
            {
                ParticleSystem.MainModule main = particleSystem.main;
                main.simulationSpace = simulationSpace.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Particle System.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        private InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// The simulation space value to set for the Particle System.
        /// </summary>
        [ScriptPort("simulationSpace", "The simulation space value to set for the Particle System.")]
        private InputPort<ParticleSystemSimulationSpace> simulationSpace = new InputPort<ParticleSystemSimulationSpace>();
    }
}
