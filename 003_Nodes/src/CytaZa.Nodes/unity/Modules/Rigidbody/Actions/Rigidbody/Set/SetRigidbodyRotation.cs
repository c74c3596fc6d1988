/*
 * Assigns a quaternion directly to Rigidbody.rotation. It is the immediate counterpart of the Move
 * Rotation node.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Rotation",
        "Sets the rotation on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-rotation")]
    sealed class RigidbodySetRotation : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// The port is constructed with Quaternion.identity, so an unset value means no rotation
        /// relative to the world axes.
        /// </summary>
        [ScriptPort("rotation", "The rotation value to set for the Rigidbody.")]
        InputPort<Quaternion> rotation = new InputPort<Quaternion>(Quaternion.identity);

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // The assignment is skipped for a null rigidbody.
            if (rb != null)
            {
                rb.rotation = rotation.GetValue();
            }

            SetAsDone();
        }
    }
}
