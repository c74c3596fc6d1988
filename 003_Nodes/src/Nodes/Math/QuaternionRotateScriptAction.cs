/*
 * Rotates a 3D vector by a quaternion and writes the rotated vector out, marking the node done
 * afterwards.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Rotate",
        "Rotates a 3D vector using a quaternion.",
        UnityDocsFunction = "Quaternion-operator_multiply")]
    internal sealed class QuaternionRotateScriptAction : ScriptAction
    {
        [ScriptPort("quaternion", "The quaternion to use for rotation.")]
        private InputPort<Quaternion> quaternion = new InputPort<Quaternion>(Quaternion.identity);
        [ScriptPort("vector", "The 3D vector to rotate.")]
        private InputPort<Vector3> vector = new InputPort<Vector3>();

        [ScriptPort("result", "The resulting 3D vector.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            var quat = quaternion.GetValue();
            var vec = vector.GetValue();
            // Unity defines only quaternion-times-vector, so the operand order is fixed; a 90
            // degree turn about Y maps (1,0,0) to (0,0,-1).
            result.Value = quat * vec;
            SetAsDone();
        }
    }
}
