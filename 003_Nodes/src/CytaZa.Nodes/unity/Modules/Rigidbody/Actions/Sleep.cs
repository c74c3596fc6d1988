/*
 * Puts a Rigidbody to sleep with Rigidbody.Sleep when one is supplied; a null input only reaches
 * SetAsDone. The Wake Up node reverses this, and Is Sleeping reads the state.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Sleep",
        "Forces a rigidbody to sleep at least one frame.",
        UnityDocsFunction = "Rigidbody.Sleep")]
    sealed class RigidbodyCallSleep : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.Sleep();
            }

            SetAsDone();
        }
    }
}
