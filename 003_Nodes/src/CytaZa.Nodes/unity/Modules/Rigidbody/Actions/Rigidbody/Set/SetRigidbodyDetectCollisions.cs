/*
 * Turns collision detection on or off for a Rigidbody by copying the boolean detectCollisions port
 * into Rigidbody.detectCollisions.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody DetectCollisions",
        "Sets the detect collisions on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-detectCollisions")]
    sealed class RigidbodySetDetectCollisions : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("detectCollisions", "The detect collisions value to set for the Rigidbody.")]
        InputPort<bool> detectCollisions = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // With a null rigidbody nothing is written and the boolean is not read, but SetAsDone
            // is still called.
            if (rb != null)
            {
                rb.detectCollisions = detectCollisions.GetValue();
            }

            SetAsDone();
        }
    }
}
