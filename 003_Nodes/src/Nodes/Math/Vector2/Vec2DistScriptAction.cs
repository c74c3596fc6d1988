/*
 * Measures the straight-line distance between two 2D positions and writes it as a float before
 * marking the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Distance",
        "Calculates the distance between two 2D positions.",
        UnityDocsFunction = "Vector2.Distance")]
    internal sealed class Vec2DistScriptAction : ScriptAction
    {
        [ScriptPort("inputA", "The first 2D position.")]
        private InputPort<Vector2> inputA = new InputPort<Vector2>();
        [ScriptPort("inputB", "The second 2D position.")]
        private InputPort<Vector2> inputB = new InputPort<Vector2>();

        [ScriptPort("result", "The result distance.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var a = inputA.GetValue();
            var b = inputB.GetValue();

            // The magnitude of the difference is the same quantity as Vector2.Distance and is
            // never negative; (0,0) and (3,4) give 5.
            result.Value = (a - b).magnitude;
            SetAsDone();
        }
    }
}
