/*
 * Turns one look vector into a rotation through Quaternion.LookRotation, writes it to the output
 * port and then marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Look Rotation",
        "Returns a quaternion from a look at vector.",
        UnityDocsFunction = "Quaternion.LookRotation")]
    internal sealed class QuaternionLookScriptAction : ScriptAction
    {
        [ScriptPort("lookAt", "The look at vector.")]
        private InputPort<Vector3> lookAt = new InputPort<Vector3>();
        [ScriptPort("quaternion", "The result quaternion.")]
        private OutputPort<Quaternion> quatResult = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            var vec = lookAt.GetValue();

            // The one-argument overload uses world up, so a look vector of (0,0,1) yields the
            // identity rotation.
            quatResult.Value = Quaternion.LookRotation(vec);
            SetAsDone();
        }
    }
}
