/*
 * Outputs the unit-length version of an input 2D vector and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Normalize Vector2",
        "Normalizes a 2D vector.",
        UnityDocsFunction = "Vector2-normalized")]
    internal sealed class NormalizeVec2ScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input vector.")]
        private InputPort<Vector2> input = new InputPort<Vector2>();

        [ScriptPort("result", "The normalized vector result.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            // (3,4) becomes (0.6,0.8); Unity returns the zero vector for a vector too short to
            // normalize.
            result.Value = input.GetValue().normalized;
            SetAsDone();
        }
    }
}
