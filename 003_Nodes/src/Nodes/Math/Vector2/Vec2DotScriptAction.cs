/*
 * Computes the dot product of two 2D vectors, writes the float to the output port and then marks
 * the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Dot",
        "Calculates the dot product of two 2D vectors.",
        UnityDocsFunction = "Vector2.Dot")]
    internal sealed class Vec2DotScriptAction : ScriptAction
    {
        [ScriptPort("inputA", "The first input.")]
        private InputPort<Vector2> inputA = new InputPort<Vector2>();
        [ScriptPort("inputB", "The second input.")]
        private InputPort<Vector2> inputB = new InputPort<Vector2>();

        [ScriptPort("result", "The resulting dot product.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var inputA = this.inputA.GetValue();
            var inputB = this.inputB.GetValue();
            // Sums the products of matching components: (1,2) and (3,4) give 1*3 + 2*4 = 11, and
            // perpendicular vectors give 0.
            result.Value = Vector2.Dot(inputA, inputB);
            SetAsDone();
        }
    }
}
