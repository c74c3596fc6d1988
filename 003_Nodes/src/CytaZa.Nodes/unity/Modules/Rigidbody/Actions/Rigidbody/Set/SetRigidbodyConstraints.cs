/*
 * Writes a RigidbodyConstraints value into Rigidbody.constraints, replacing the whole set of
 * frozen position and rotation axes at once.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Constraints",
        "Sets the constraints on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-constraints")]
    sealed class RigidbodySetConstraints : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// RigidbodyConstraints is a flags enum, so several axes can be combined, for example
        /// FreezePositionY | FreezeRotation. The port is constructed with None, which frees every
        /// axis.
        /// </summary>
        [EnumMask]
        [ScriptPort("constraints", "The constraints value to set for the Rigidbody.")]
        InputPort<RigidbodyConstraints> constraints = new InputPort<RigidbodyConstraints>(RigidbodyConstraints.None);

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.constraints = constraints.GetValue();
            }

            SetAsDone();
        }
    }
}
