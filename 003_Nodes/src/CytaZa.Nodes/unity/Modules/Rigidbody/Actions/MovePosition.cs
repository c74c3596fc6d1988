/*
 * Moves a Rigidbody toward a target position through Rigidbody.MovePosition. This differs from
 * assigning Rigidbody.position directly, which is what the Set Rigidbody Position node does.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Move Position",
        "Moves the rigidbody to position.",
        UnityDocsFunction = "Rigidbody.MovePosition")]
    sealed class RigidbodyCallMovePosition : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("position", "The new position for the Rigidbody object.")]
        InputPort<Vector3> pos = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var p = pos.GetValue();
            // With a null rigidbody no move happens, and SetAsDone still runs.
            if (rb != null)
            {
                rb.MovePosition(p);
            }

            SetAsDone();
        }
    }
}
