/*
 * Extracts the y-component of a 2D vector onto a float output port, marking the node done once it
 * is written; for (3,4) the output is 4.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Get/Get Vector2 Y",
        "Returns the y-component from the 2D vector.")]
    internal sealed class Vec2GetYScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input 2D vector.")]
        private InputPort<Vector2> input = new InputPort<Vector2>();

        [ScriptPort("Y", "The y-component of the vector.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var vec = input.GetValue();
            result.Value = vec.y;
            SetAsDone();
        }
    }
}
