/*
 * Assigns a float from the angularDrag port to Rigidbody.angularDrag. The value is read only when
 * a rigidbody is present, and SetAsDone is reached either way.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody AngularDrag",
        "Sets the angular drag on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-angularDrag")]
    sealed class RigidbodySetAngularDrag : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("angularDrag", "The angular drag value to set for the Rigidbody.")]
        InputPort<float> angularDrag = new InputPort<float>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            // Unity's overloaded null comparison also treats a destroyed Rigidbody as null, so
            // such a body is skipped here.
            if (rb != null)
            {
                rb.angularDrag = angularDrag.GetValue();
            }

            SetAsDone();
        }
    }
}
