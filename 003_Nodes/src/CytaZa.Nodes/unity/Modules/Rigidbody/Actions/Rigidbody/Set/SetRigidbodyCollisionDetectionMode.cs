/*
 * Switches how a Rigidbody detects collisions by assigning the CollisionDetectionMode port value
 * to Rigidbody.collisionDetectionMode when a rigidbody is supplied.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody CollisionDetectionMode",
        "Sets the collision detection mode on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-collisionDetectionMode")]
    sealed class RigidbodySetCollisionDetectionMode : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// The port is constructed with Discrete, Unity's cheapest mode. The continuous modes cost
        /// more but catch fast bodies that would otherwise pass through thin colliders.
        /// </summary>
        [ScriptPort("collisionDetectionMode", "The collision detection mode value to set for the Rigidbody.")]
        InputPort<CollisionDetectionMode> collisionDetectionMode = new InputPort<CollisionDetectionMode>(CollisionDetectionMode.Discrete);

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.collisionDetectionMode = collisionDetectionMode.GetValue();
            }

            SetAsDone();
        }
    }
}
