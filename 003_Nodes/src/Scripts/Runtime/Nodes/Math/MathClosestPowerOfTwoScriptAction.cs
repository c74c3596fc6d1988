/*
 * Rounds an integer input to the nearest power of two and marks the node done. For example, 7
 * gives 8 and 19 gives 16.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Math Closest Power Of Two", "Returns the closest power of two from a value.", UnityDocsFunction = "Mathf.ClosestPowerOfTwo")]
    internal sealed class MathClosestPowerOfTwoScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input value.")]
        private InputPort<int> input = new InputPort<int>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.ClosestPowerOfTwo(input);
            SetAsDone();
        }
    }
}
