/*
 * Sets the linear drag of a Rigidbody from the drag port. Larger values slow its movement faster,
 * and zero removes air resistance.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Drag",
        "Sets the drag on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-drag")]
    sealed class RigidbodySetDrag : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("drag", "The drag value to set for the Rigidbody.")]
        InputPort<float> drag = new InputPort<float>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // The assignment is skipped for a null rigidbody, but SetAsDone is still called.
            if (rb != null)
            {
                rb.drag = drag.GetValue();
            }

            SetAsDone();
        }
    }
}
