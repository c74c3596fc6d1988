/*
 * Returns the angle whose tangent is Y/X, using the signs of both inputs to pick the quadrant. The
 * result is in radians, between -π and π, or in degrees when inRadians is false. For example, Y =
 * 1 and X = 1 give about 0.785 radians or 45 degrees.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Atan2", "Returns the angle whose tangent is Y/X.", UnityDocsFunction = "Mathf.Atan2")]
    internal sealed class MathAtan2ScriptAction : ScriptAction
    {
        [ScriptPort("inputY", "The input Y float value.")]
        private InputPort<float> inputY = new InputPort<float>();

        [ScriptPort("inputX", "The input X float value.")]
        private InputPort<float> inputX = new InputPort<float>();

        [ScriptPort("inRadians", "If the output value is returned in radians.")]
        private InputPort<bool> inRadians = new InputPort<bool>(true);

        [ScriptPort("result", "The resulting angle value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // Y is read before X and passed first to Atan2, which matches the order Mathf.Atan2
            // expects.
            float argY = inputY.GetValue();
            float argX = inputX.GetValue();
            if (inRadians.GetValue())
            {
                result.Value = Mathf.Atan2(argY, argX);
            }
            else
            {
                // Multiplying by Rad2Deg turns the radian result into degrees, between -180 and
                // 180.
                result.Value = Mathf.Rad2Deg * Mathf.Atan2(argY, argX);
            }

            SetAsDone();
        }
    }
}
