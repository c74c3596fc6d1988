/*
 * Assigns the interpolation port to Rigidbody.interpolation, which chooses how Unity smooths the
 * rendered motion of the body between physics steps.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody Interpolation",
        "Sets the interpolation on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-interpolation")]
    sealed class RigidbodySetInterpolation : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        /// <summary>
        /// Interpolate follows the previous physics step, and Extrapolate predicts from the current
        /// velocity. None shows the raw step positions.
        /// </summary>
        [ScriptPort("interpolation", "The interpolation value to set for the Rigidbody.")]
        InputPort<RigidbodyInterpolation> interpolation = new InputPort<RigidbodyInterpolation>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            if (rb != null)
            {
                rb.interpolation = interpolation.GetValue();
            }

            SetAsDone();
        }
    }
}
