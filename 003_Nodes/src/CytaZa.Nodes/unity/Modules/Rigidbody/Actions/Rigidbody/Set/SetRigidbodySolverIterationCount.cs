/*
 * Sets how many constraint solver iterations Unity runs for one Rigidbody. It takes the int from
 * the solverIterationCount port and writes it to Rigidbody.solverIterations.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody SolverIterationCount",
        "Sets the solver iteration count on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-solverIterationCount")]
    sealed class RigidbodySetSolverIterationCount : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("solverIterationCount", "The solver iteration count value to set for the Rigidbody.")]
        InputPort<int> solverIterationCount = new InputPort<int>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                // The port name and the property differ: solverIterationCount feeds
                // solverIterations. Higher counts make joints and contacts more accurate at
                // greater CPU cost.
                rb.solverIterations = solverIterationCount.GetValue();
            }

            SetAsDone();
        }
    }
}
