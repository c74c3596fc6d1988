/*
 * Converts a linear value to gamma (sRGB) space through Mathf.LinearToGammaSpace and marks the
 * node done. For example, 0.5 gives roughly 0.735.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Linear To Gamma Space", "Converts a value from gamma (sRGB) to linear color space.", UnityDocsFunction = "Mathf.LinearToGammaSpace")]
    internal sealed class MathLinearToGammaSpaceScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input linear value.")]
        private InputPort<float> input = new InputPort<float>();

        [ScriptPort("result", "The resulting gamma value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.LinearToGammaSpace(input);
            SetAsDone();
        }
    }
}
