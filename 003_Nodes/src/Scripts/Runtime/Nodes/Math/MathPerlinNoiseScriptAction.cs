/*
 * Samples 2D Perlin noise at the given x and y coordinates and marks the node done. The same
 * coordinates always give the same value, roughly between 0 and 1.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Perlin Noise", "Generates a 2D Perlin Noise.")]
    internal sealed class MathPerlinNoiseScriptAction : ScriptAction
    {
        [ScriptPort("x", "The input x-coordinate.")]
        private InputPort<float> x = new InputPort<float>();

        [ScriptPort("y", "The input y-coordinate.")]
        private InputPort<float> y = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.PerlinNoise(x, y);
            SetAsDone();
        }
    }
}
