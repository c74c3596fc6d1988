/*
 * Interpolates between two values by t along an ease-in and ease-out curve and marks the node
 * done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Smooth Step", "Moves between two values smoothly.", UnityDocsFunction = "Mathf.SmoothStep")]
    internal sealed class MathSmoothStepScriptAction : ScriptAction
    {
        [ScriptPort("from", "The value to interolate from.")]
        private InputPort<float> from = new InputPort<float>();

        [ScriptPort("to", "The value to interpolate to.")]
        private InputPort<float> to = new InputPort<float>();

        [Range(0f, 1f)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // t is clamped to 0..1 and reshaped to 3t² − 2t³. For example, from 0 to 10 with t =
            // 0.25 gives 10 × 0.15625 = 1.5625.
            result.Value = Mathf.SmoothStep(from, to, t);
            SetAsDone();
        }
    }
}
