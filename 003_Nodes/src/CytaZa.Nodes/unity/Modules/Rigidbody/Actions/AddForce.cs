/*
 * Applies a force to a Rigidbody from graph inputs. The rigidbody, force vector and ForceMode
 * ports are read when the node executes, and Rigidbody.AddForce is called only when a rigidbody is
 * present. SetAsDone is reached on both paths.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Add Force",
        "Adds a force to the rigidbody.",
        UnityDocsFunction = "Rigidbody.AddForce")]
    sealed class RigidbodyCallAddForce : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();
        
        [ScriptPort("force", "The force.")]
        InputPort<Vector3> force = new InputPort<Vector3>();
        
        /// <summary>
        /// The port is constructed with ForceMode.Force, a continuous push whose effect on
        /// acceleration depends on the body's mass.
        /// </summary>
        [ScriptPort("mode", "The force mode.")]
        InputPort<ForceMode> mode = new InputPort<ForceMode>(ForceMode.Force);
        
        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var f = force.GetValue();
            var m = mode.GetValue();
            if (rb != null)
            {
                rb.AddForce(f, m);
            }

            SetAsDone();
        }
    }
}
