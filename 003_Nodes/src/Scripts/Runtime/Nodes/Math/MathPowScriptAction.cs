/*
 * Raises f to the power p and marks the node done. For example, f = 2 and p = 3 give 8, and a
 * negative f with a fractional p gives NaN.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Pow", "Raises a value in power.")]
    internal sealed class MathPowScriptAction : ScriptAction
    {
        [ScriptPort("f", "The value to raise in power.")]
        private InputPort<float> f = new InputPort<float>();

        [ScriptPort("p", "The power.")]
        private InputPort<float> p = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Pow(f, p);
            SetAsDone();
        }
    }
}
