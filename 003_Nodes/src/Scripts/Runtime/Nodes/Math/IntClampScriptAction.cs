/*
 * Limits an integer input to the range from min to max and marks the node done. With the default
 * bounds 0 and 100, an input of 150 gives 100 and an input of -3 gives 0.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Integer Clamp", "Clamps an integer value between two values.", UnityDocsFunction = "Mathf.Clamp")]
    internal sealed class IntClampScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        private InputPort<int> value = new InputPort<int>();

        [ScriptPort("min", "The minimum value.")]
        private InputPort<int> min = new InputPort<int>(0);

        [ScriptPort("max", "The maximum value.")]
        private InputPort<int> max = new InputPort<int>(100);

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            // The ports are passed directly, which means each converts implicitly to its int
            // value.
            result.Value = Mathf.Clamp(value, min, max);
            SetAsDone();
        }
    }
}
