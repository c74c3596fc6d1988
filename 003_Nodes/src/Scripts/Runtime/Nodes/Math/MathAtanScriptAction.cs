/*
 * Outputs the arc-tangent of the input, in radians between -π/2 and π/2, or in degrees when
 * inRadians is false. Then it marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Atan", "Returns the arc-tangent of the input - the angle whose tangent is input.", UnityDocsFunction = "Mathf.Atan")]
    internal sealed class MathAtanScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input tangent value.")]
        private InputPort<float> input = new InputPort<float>();

        [ScriptPort("inRadians", "If the output value is returned in radians.")]
        private InputPort<bool> inRadians = new InputPort<bool>(true);

        [ScriptPort("result", "The resulting angle value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            float arg = input.GetValue();
            if (inRadians.GetValue())
            {
                result.Value = Mathf.Atan(arg);
            }
            else
            {
                // Converts the radian result to degrees, so an input of 1 yields 45 and an input
                // of -1 yields -45.
                result.Value = Mathf.Rad2Deg * Mathf.Atan(arg);
            }

            SetAsDone();
        }
    }
}
