/*
 * Writes the mass port into Rigidbody.mass. A force from Add Force in ForceMode.Force scales
 * acceleration by 1/mass. For example, a force of 10 on a mass of 2 gives 5 units per second
 * squared.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Mass",
        "Sets the mass on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-mass")]
    sealed class RigidbodySetMass : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("mass", "The mass value to set for the Rigidbody.")]
        InputPort<float> mass = new InputPort<float>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // No range check happens here; the float goes to Rigidbody.mass exactly as read.
            if (rb != null)
            {
                rb.mass = mass.GetValue();
            }

            SetAsDone();
        }
    }
}
