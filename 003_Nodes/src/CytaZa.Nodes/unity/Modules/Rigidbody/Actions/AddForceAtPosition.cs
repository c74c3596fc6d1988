/*
 * Pushes a Rigidbody at a given point. On execution the rigidbody, force, position and mode ports
 * are read and passed to Rigidbody.AddForceAtPosition. A force applied away from the center of
 * mass therefore also produces torque. Nothing is applied when the rigidbody input is null, but
 * SetAsDone is still called.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Add Force At Position",
        "Applies force at position. As a result this will apply a torque and force on the object.",
        UnityDocsFunction = "Rigidbody.AddForceAtPosition")]
    sealed class RigidbodyCallAddForceAtPosition : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();
        
        [ScriptPort("force", "The force.")]
        InputPort<Vector3> force = new InputPort<Vector3>();
        
        /// <summary>
        /// This is the point where the force acts, given in world space as
        /// Rigidbody.AddForceAtPosition expects.
        /// </summary>
        [ScriptPort("position", "The position.")]
        InputPort<Vector3> pos = new InputPort<Vector3>();
        
        [ScriptPort("mode", "The force mode.")]
        InputPort<ForceMode> mode = new InputPort<ForceMode>(ForceMode.Force);
        
        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var f = force.GetValue();
            var p = pos.GetValue();
            var m = mode.GetValue();
            if (rb != null)
            {
                rb.AddForceAtPosition(f, p, m);
            }

            SetAsDone();
        }
    }
}
