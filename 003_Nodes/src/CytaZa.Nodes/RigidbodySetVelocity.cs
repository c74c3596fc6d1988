/*
 * Script node that assigns the velocity input to a Rigidbody, doing nothing but completing when no
 * Rigidbody is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Velocity", "Sets the velocity on a Rigidbody.", UnityDocsFunction="Rigidbody-velocity")]
    internal sealed class RigidbodySetVelocity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();
        [ScriptPort("velocity", "The velocity value to set for the Rigidbody.")]
        private InputPort<Vector3> velocity = new InputPort<Vector3>();


        protected override void OnExecuted()
        {
            Rigidbody rigidbodyValue = this.rigidbody.GetValue();
            // The velocity port is read only when a Rigidbody exists. A null input skips both the
            // read and the assignment, and the node still finishes.
            if (rigidbodyValue != null)
            {
                rigidbodyValue.velocity = this.velocity.GetValue();
            }

            this.SetAsDone();
        }
    }
}
