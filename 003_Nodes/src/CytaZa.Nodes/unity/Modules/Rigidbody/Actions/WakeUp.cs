/*
 * Wakes a sleeping Rigidbody with Rigidbody.WakeUp so physics simulates it again. A null input
 * skips the call and only SetAsDone runs, matching the Sleep node.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Wake Up",
        "Forces a rigidbody to wake up.",
        UnityDocsFunction = "Rigidbody.WakeUp")]
    sealed class RigidbodyCallWakeUp : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.WakeUp();
            }

            SetAsDone();
        }
    }
}
