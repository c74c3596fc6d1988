/*
 * Sets a Rigidbody's center of mass from the centerOfMass port. The value is in the rigidbody's
 * local space, which is how Unity defines Rigidbody.centerOfMass.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody CenterOfMass",
        "Sets the center of mass on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-centerOfMass")]
    sealed class RigidbodySetCenterOfMass : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("centerOfMass", "The center of mass value to set for the Rigidbody.")]
        InputPort<Vector3> centerOfMass = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                // With a null rigidbody nothing changes, and the port value is not read.
                rb.centerOfMass = centerOfMass.GetValue();
            }

            SetAsDone();
        }
    }
}
