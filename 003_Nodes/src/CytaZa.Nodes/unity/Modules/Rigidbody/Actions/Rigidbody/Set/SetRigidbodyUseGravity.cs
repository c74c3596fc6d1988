/*
 * Turns gravity on or off for a Rigidbody by copying the boolean useGravity port into
 * Rigidbody.useGravity when a rigidbody is supplied.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody UseGravity",
        "Sets if a rigidbody is using gravity.",
        UnityDocsFunction = "Rigidbody-useGravity")]
    sealed class RigidbodySetUseGravity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("useGravity", "The use gravity value to set for the Rigidbody.")]
        InputPort<bool> useGravity = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // Setting false removes only gravity; the body keeps its current velocity, and drag
            // and other forces still act.
            if (rb != null)
            {
                rb.useGravity = useGravity.GetValue();
            }

            SetAsDone();
        }
    }
}
