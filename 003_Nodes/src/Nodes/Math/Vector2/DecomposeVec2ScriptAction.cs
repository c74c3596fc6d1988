/*
 * Splits a 2D vector into its x and y floats on two separate output ports in one execution, then
 * marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Decompose Vector2",
        "Decomposes a 2D vector.")]
    internal sealed class DecomposeVec2ScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input 2D vector to decompose.")]
        private InputPort<Vector2> input = new InputPort<Vector2>();

        [ScriptPort("X", "The x-component of the vector.")]
        private OutputPort<float> resultX = new OutputPort<float>();
        [ScriptPort("Y", "The y-component of the vector.")]
        private OutputPort<float> resultY = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // The input is read once so both outputs come from the same value; (3,4) yields X 3
            // and Y 4.
            var value = input.GetValue();
            resultX.Value = value.x;
            resultY.Value = value.y;
            SetAsDone();
        }
    }
}
