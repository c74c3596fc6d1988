/*
 * Converts a gamma (sRGB) encoded value to linear space through Mathf.GammaToLinearSpace and marks
 * the node done. For example, 0.5 gives roughly 0.214.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Gamma To Linear Space", "Converts a value from linear to gamma (sRGB) color space.", UnityDocsFunction = "Mathf.GammaToLinearSpace")]
    internal sealed class MathGammaToLinearSpaceScriptAction : ScriptAction
    {
        /// <summary>
        /// The port is named "value" while the field is called input.
        /// </summary>
        [ScriptPort("value", "The input gamma value.")]
        private InputPort<float> input = new InputPort<float>();

        [ScriptPort("result", "The resulting linear value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.GammaToLinearSpace(input);
            SetAsDone();
        }
    }
}
