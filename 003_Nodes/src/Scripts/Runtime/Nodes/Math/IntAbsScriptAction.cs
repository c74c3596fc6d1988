/*
 * Outputs the absolute value of an integer input and marks the node done. For example, -7 yields
 * 7.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Integer Abs", "Returns the absolute (positive) value of an integer value.", UnityDocsFunction = "Mathf.Abs")]
    internal sealed class IntAbsScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        private InputPort<int> value = new InputPort<int>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            // For int.MinValue, Mathf.Abs defers to Math.Abs, which throws OverflowException
            // because no positive int can hold that magnitude.
            result.Value = Mathf.Abs(value);
            SetAsDone();
        }
    }
}
