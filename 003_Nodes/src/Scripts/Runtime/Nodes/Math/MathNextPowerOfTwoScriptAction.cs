/*
 * Rounds an integer input up to the next power of two and marks the node done. For example, 7
 * gives 8, and 8 stays 8 because it is already a power of two.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Math Next Power Of Two", "Returns the next power of two from a value.", UnityDocsFunction = "Mathf.NextPowerOfTwo")]
    internal sealed class MathNextPowerOfTwoScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input value.")]
        private InputPort<int> input = new InputPort<int>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.NextPowerOfTwo(input);
            SetAsDone();
        }
    }
}
