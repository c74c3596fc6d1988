/*
 * Overwrites a Rigidbody's angular velocity with the Vector3 from the angularVelocity port. This
 * replaces any existing spin instead of adding to it, as the Add Torque node would.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody AngularVelocity",
        "Sets the angular velocity on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-angularVelocity")]
    sealed class RigidbodySetAngularVelocity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// Each component is the rotation rate about that world axis, in radians per second.
        /// </summary>
        [ScriptPort("angularVelocity", "The angular velocity value to set for the Rigidbody.")]
        InputPort<Vector3> angularVelocity = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.angularVelocity = angularVelocity.GetValue();
            }

            SetAsDone();
        }
    }
}
