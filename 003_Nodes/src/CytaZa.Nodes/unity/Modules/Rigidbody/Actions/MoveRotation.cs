/*
 * Rotates a Rigidbody to a target orientation with Rigidbody.MoveRotation. It is the counterpart
 * of the Set Rigidbody Rotation node, which assigns Rigidbody.rotation directly.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Move Rotation",
        "Rotates the rigidbody to rotation.",
        UnityDocsFunction = "Rigidbody.MoveRotation")]
    sealed class RigidbodyCallMoveRotation : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// The port is constructed with Quaternion.identity, so an unset value turns the body back
        /// to its unrotated orientation.
        /// </summary>
        [ScriptPort("rotation", "The new rotation for the Rigidbody.")]
        InputPort<Quaternion> rot = new InputPort<Quaternion>(Quaternion.identity);

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var r = rot.GetValue();
            if (rb != null)
            {
                rb.MoveRotation(r);
            }

            SetAsDone();
        }
    }
}
