/*
 * Computes the signed shortest difference in degrees from the current angle to the target angle,
 * in the range -180 to 180, then marks the node done. For example, current 350 and target 10 give
 * 20, not -340.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Delta Angle", "Calculates the delta between two angles.", UnityDocsFunction = "Mathf.DeltaAngle")]
    internal sealed class MathDeltaAngleScriptAction : ScriptAction
    {
        [ScriptPort("current", "The current angle.")]
        private InputPort<float> current = new InputPort<float>();

        [ScriptPort("target", "The target angle.")]
        private InputPort<float> target = new InputPort<float>();

        [ScriptPort("result", "The resulting delta angle.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.DeltaAngle(current, target);
            SetAsDone();
        }
    }
}
