/*
 * Wraps t into the range from 0 up to length and marks the node done. For example, t = 7 with
 * length 3 gives 1, and t = -1 with length 3 gives 2.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Repeat", "Loops a value between 0 and length.", UnityDocsFunction = "Mathf.Repeat")]
    internal sealed class MathRepeatScriptAction : ScriptAction
    {
        [ScriptPort("t", "The time to repeat.")]
        private InputPort<float> t = new InputPort<float>();

        [ScriptPort("length", "The length to repeat.")]
        private InputPort<float> length = new InputPort<float>();

        [ScriptPort("result", "The resulting time.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Repeat(t, length);
            SetAsDone();
        }
    }
}
