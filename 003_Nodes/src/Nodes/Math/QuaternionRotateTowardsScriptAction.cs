/*
 * Steps one quaternion rotation toward another by a bounded angle per execution and outputs the
 * intermediate rotation before marking the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Vector3 Rotate Towards",
        "Rotates between two quaternion rotations.",
        UnityDocsFunction = "Quaternion.RotateTowards")]
    internal sealed class QuaternionRotateTowardsScriptAction : ScriptAction
    {
        [ScriptPort("current", "The current quaternion rotation.")]
        private InputPort<Quaternion> current = new InputPort<Quaternion>(Quaternion.identity);
        [ScriptPort("target", "The target quaternion rotation.")]
        private InputPort<Quaternion> target = new InputPort<Quaternion>(Quaternion.identity);

        [AllowOnlyPositive]
        [ScriptPort("maxDegreesDelta", "The maximum degrees to rotate this call.")]
        private InputPort<float> maxDegreesDelta = new InputPort<float>();

        [ScriptPort("result", "The resulting quaternion rotation.")]
        private OutputPort<Quaternion> result = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            var current = this.current.GetValue();
            var target = this.target.GetValue();
            var speed = maxDegreesDelta.GetValue();

            // RotateTowards never overshoots: from identity toward a 90 degree turn about Y with a
            // delta of 30, the result is a 30 degree turn, and feeding the result back as current
            // on later runs closes the remaining gap.
            result.Value = Quaternion.RotateTowards(current, target, speed);
            SetAsDone();
        }
    }
}
