/*
 * Copies the boolean freezeRotation port into Rigidbody.freezeRotation. When true, this stops
 * physics from changing the body's rotation.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody FreezeRotation",
        "Sets the freeze rotation on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-freezeRotation")]
    sealed class RigidbodySetFreezeRotation : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// This single flag overlaps the rotation bits set by the Set Rigidbody Constraints node,
        /// so the two nodes can override each other's effect on rotation.
        /// </summary>
        [ScriptPort("freezeRotation", "The freeze rotation value to set for the Rigidbody.")]
        InputPort<bool> freezeRotation = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.freezeRotation = freezeRotation.GetValue();
            }

            SetAsDone();
        }
    }
}
