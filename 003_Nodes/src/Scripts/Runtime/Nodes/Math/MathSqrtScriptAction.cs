/*
 * Outputs the square root of the input and marks the node done. For example, 9 gives 3, and a
 * negative input gives NaN.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Sqrt", "Returns the square root of a value.", UnityDocsFunction = "Mathf.Sqrt")]
    internal sealed class MathSqrtScriptAction : ScriptAction
    {
        [ScriptPort("value", "The value.")]
        private InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Sqrt(value);
            SetAsDone();
        }
    }
}
