/*
 * Spins a Rigidbody by reading the rigidbody, torque and mode inputs and calling
 * Rigidbody.AddTorque when the rigidbody is not null. A null input skips the call but still
 * reaches SetAsDone.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Add Torque",
        "Adds a torque to the rigidbody.",
        UnityDocsFunction = "Rigidbody.AddTorque")]
    sealed class RigidbodyCallAddTorque : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();
        
        /// <summary>
        /// The direction of the torque vector is the rotation axis, and its length is the strength.
        /// </summary>
        [ScriptPort("torque", "The torque.")]
        InputPort<Vector3> torque = new InputPort<Vector3>();
        
        [ScriptPort("mode", "The force mode.")]
        InputPort<ForceMode> mode = new InputPort<ForceMode>(ForceMode.Force);
        
        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var t = torque.GetValue();
            var m = mode.GetValue();
            if (rb != null)
            {
                rb.AddTorque(t, m);
            }

            SetAsDone();
        }
    }
}
