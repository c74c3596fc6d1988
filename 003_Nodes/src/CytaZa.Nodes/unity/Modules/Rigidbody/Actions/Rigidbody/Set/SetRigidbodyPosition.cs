/*
 * Teleports a Rigidbody by assigning the position port to Rigidbody.position. It sets the position
 * directly instead of going through Rigidbody.MovePosition, as the Move Position node does.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Position",
        "Sets the position on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-position")]
    sealed class RigidbodySetPosition : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("position", "The position value to set for the Rigidbody.")]
        InputPort<Vector3> pos = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // With no rigidbody nothing changes, and SetAsDone is still called.
            if (rb != null)
            {
                rb.position = pos.GetValue();
            }

            SetAsDone();
        }
    }
}
