/*
 * Caps how fast a Rigidbody may spin by copying the float maxAngularVelocity port into
 * Rigidbody.maxAngularVelocity, in radians per second.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody MaxAngularVelocity",
        "Sets the max angular velocity on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-maxAngularVelocity")]
    sealed class RigidbodySetMaxAngularVelocity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// The float is passed through without clamping. For example, 7 limits a body to about 1.1
        /// turns per second (7 / 2π).
        /// </summary>
        [ScriptPort("maxAngularVelocity", "The max angular velocity value to set for the Rigidbody.")]
        InputPort<float> maxAngularVelocity = new InputPort<float>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.maxAngularVelocity = maxAngularVelocity.GetValue();
            }

            SetAsDone();
        }
    }
}
