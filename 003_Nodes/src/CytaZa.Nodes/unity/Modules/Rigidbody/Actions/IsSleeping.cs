/*
 * Reports whether a Rigidbody is asleep by writing Rigidbody.IsSleeping() to the boolean result
 * port.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Is Sleeping",
        "Returns if the rigidbody is sleeping.",
        UnityDocsFunction = "Rigidbody.IsSleeping")]
    sealed class RigidbodyCallIsSleeping : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("result", "If the rigidbody is sleeping.")]
        OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // With no rigidbody the result is true, so a missing body reads as sleeping. Graphs
            // that branch on this output treat a null input like an inactive body.
            if (rb != null)
            {
                result.Value = rb.IsSleeping();
            }
            else
            {
                result.Value = true;
            }

            SetAsDone();
        }
    }
}
