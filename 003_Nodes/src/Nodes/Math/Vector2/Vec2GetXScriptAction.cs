/*
 * Extracts the x-component of a 2D vector onto a float output port, marking the node done once it
 * is written; for (3,4) the output is 3.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Get/Get Vector2 X",
        "Returns the x-component from the 2D vector.")]
    internal sealed class Vec2GetXScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input 2D vector.")]
        private InputPort<Vector2> input = new InputPort<Vector2>();

        [ScriptPort("X", "The x-component of the vector.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var vec = input.GetValue();
            result.Value = vec.x;
            SetAsDone();
        }
    }
}
