/*
 * Builds a quaternion from Euler angles given in degrees and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Euler Quaternion", "Converts euler angles to a quaternion.", UnityDocsFunction = "Quaternion.Euler")]
    internal sealed class EulerQuaternionScriptAction : ScriptAction
    {
        [ScriptPort("eulerAngles", "The euler angles.")]
        private InputPort<Vector3> eulerAngles = new InputPort<Vector3>();

        [ScriptPort("quaternion", "The result quaternion.")]
        private OutputPort<Quaternion> quatResult = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            Vector3 euler = eulerAngles.GetValue();
            // Unity applies the Z rotation first, then X, then Y. The same angles combined in
            // another order would give a different rotation.
            quatResult.Value = Quaternion.Euler(euler);
            SetAsDone();
        }
    }
}
