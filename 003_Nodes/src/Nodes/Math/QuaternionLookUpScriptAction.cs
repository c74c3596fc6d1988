/*
 * Builds a rotation from a look vector and an explicit up vector with Quaternion.LookRotation,
 * publishes it on the output port, then marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Look Up Rotation",
        "Returns a quaternion from a look at and up vector.",
        UnityDocsFunction = "Quaternion.LookRotation")]
    internal sealed class QuaternionLookUpScriptAction : ScriptAction
    {
        [ScriptPort("lookAt", "The look at vector.")]
        private InputPort<Vector3> lookAt = new InputPort<Vector3>();
        [ScriptPort("up", "The up vector.")]
        private InputPort<Vector3> up = new InputPort<Vector3>();
        [ScriptPort("quaternion", "The result quaternion.")]
        private OutputPort<Quaternion> quatResult = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            var vec1 = lookAt.GetValue();
            var vec2 = up.GetValue();

            // Forward is taken exactly from the first vector, while the up vector only steers the
            // roll, so it need not be perpendicular to lookAt.
            quatResult.Value = Quaternion.LookRotation(vec1, vec2);
            SetAsDone();
        }
    }
}
