/*
 * Outputs the sign of its float input as 1 or -1 through the result port, then marks the node
 * done. Zero counts as positive, so an input of 0 yields 1 and an input of -0.5 yields -1.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Float Sign", "Returns 1 when the input value is positive or zero, and -1 when it's negative.", UnityDocsFunction = "Mathf.Sign")]
    internal sealed class FloatSignScriptAction : ScriptAction
    {
        [ScriptPort("f", "The input value.")]
        private InputPort<float> f = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Sign(f);
            SetAsDone();
        }
    }
}
