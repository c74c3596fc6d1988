/*
 * Linearly interpolates between two 2D vectors by a fraction, writes the blend to the output port
 * and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Lerp",
        "Makes a linear interpolation of two 2D vectors.",
        UnityDocsFunction = "Vector2.Lerp")]
    internal sealed class Vec2LerpScriptAction : ScriptAction
    {
        [ScriptPort("from", "The vector to interpolate from.")]
        private InputPort<Vector2> inputA = new InputPort<Vector2>();
        [ScriptPort("to", "The vector to interpolate to.")]
        private InputPort<Vector2> inputB = new InputPort<Vector2>();
        [Range(0.0f, 1.0f)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();
        [ScriptPort("result", "The resulting vector.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();
        
        protected override void OnExecuted()
        {
            Vector2 a = inputA.GetValue();
            Vector2 b = inputB.GetValue();
            // The fraction is clamped to 0..1 before use, so the result lies on the segment
            // between the two ends; from (0,0) to (10,4), t 0.25 gives (2.5,1) and t 2 gives
            // (10,4).
            float fraction = Mathf.Clamp01(t.GetValue());
            result.Value = Vector2.Lerp(a, b, fraction);
            SetAsDone();
        }
    }
}
