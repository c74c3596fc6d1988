/*
 * Assembles a 2D vector from separate x and y float inputs and writes it to the output port before
 * marking the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/New Vector2",
        "Creates a new 2D vector.",
        UnityDocsFunction = "Vector2-ctor")]
    internal sealed class NewVec2ScriptAction : ScriptAction
    {
        [ScriptPort("X", "The x-component of the vector.")]
        private InputPort<float> vecX = new InputPort<float>();
        [ScriptPort("Y", "The y-component of the vector.")]
        private InputPort<float> vecY = new InputPort<float>();

        [ScriptPort("result", "The resulting 2D vector.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            var x = vecX.GetValue();
            var y = vecY.GetValue();

            // Components are used as given with no clamping; X 1.5 and Y -2 give (1.5,-2).
            result.Value = new Vector2(x, y);
            SetAsDone();
        }
    }
}
