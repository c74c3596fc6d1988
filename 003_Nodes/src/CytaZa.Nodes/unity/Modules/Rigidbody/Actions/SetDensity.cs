/*
 * Derives a Rigidbody's mass from its attached colliders by calling Rigidbody.SetDensity with the
 * density port, so mass becomes density times collider volume. For example, a 1×1×1 box with
 * density 2 gets a mass of 2. This overwrites any mass set earlier by Set Rigidbody Mass.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Set Density",
        "Sets the mass based on the attached colliders assuming a constant density.",
        UnityDocsFunction = "Rigidbody.SetDensity")]
    sealed class RigidbodyCallSetDensity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("density", "The density.")]
        InputPort<float> density = new InputPort<float>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var d = density.GetValue();
            if (rb != null)
            {
                rb.SetDensity(d);
            }

            SetAsDone();
        }
    }
}
