/*
 * Outputs the sine of the input and marks the node done. The input is treated as radians unless
 * isRadians is false, in which case it is converted from degrees first.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Sin", "Calculates the cosinus of a float value.", UnityDocsFunction = "Mathf.Sin")]
    internal sealed class MathSinScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input float value.")]
        private InputPort<float> input = new InputPort<float>();

        [ScriptPort("isRadians", "If the input value is in radians.")]
        private InputPort<bool> isRadians = new InputPort<bool>(true);

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            float value = input.GetValue();
            // Degree inputs are converted before Mathf.Sin, which expects radians. For example, 90
            // becomes π/2 and yields 1.
            if (!isRadians.GetValue())
            {
                value *= Mathf.Deg2Rad;
            }

            result.Value = Mathf.Sin(value);
            SetAsDone();
        }
    }
}
