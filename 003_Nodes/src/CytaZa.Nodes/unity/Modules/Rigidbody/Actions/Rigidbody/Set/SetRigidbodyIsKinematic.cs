/*
 * Sets whether a Rigidbody is kinematic from the boolean isKinematic port. A kinematic body
 * ignores forces and is moved only by code, for example by the Move Position and Move Rotation
 * nodes.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody IsKinematic",
        "Sets the is kinematic on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-isKinematic")]
    sealed class RigidbodySetIsKinematic : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("isKinematic", "The is kinematic value to set for the Rigidbody.")]
        InputPort<bool> isKinematic = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // With a null rigidbody the port is not read, and SetAsDone still runs.
            if (rb != null)
            {
                rb.isKinematic = isKinematic.GetValue();
            }

            SetAsDone();
        }
    }
}
