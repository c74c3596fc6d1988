/*
 * Reports the length of a 2D vector, either plain or squared as chosen by the type input, and
 * marks the node done afterward.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Magnitude",
        "Calculates the magnitude of a 2D vector.",
        UnityDocsFunction = "Vector2-magnitude")]
    internal sealed class Vec2MagnitudeScriptAction : ScriptAction
    {
        public enum MagnitudeTypes
        {
            Normal,
            Squared
        }

        [ScriptPort("input", "The input 2D vector.")]
        private InputPort<Vector2> input = new InputPort<Vector2>();

        [ScriptPort("type", "The magnitude type.")]
        private InputPort<MagnitudeTypes> magType = new InputPort<MagnitudeTypes>();

        [ScriptPort("result", "The resulting magnitude.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Vector2 value = input.GetValue();
            var type = magType.GetValue();

            // Any type other than Squared gives the plain length; for (3,4) Normal yields 5 and
            // Squared yields 25, which skips the square root.
            float mag = type == MagnitudeTypes.Squared ? value.sqrMagnitude : value.magnitude;
            result.Value = mag;
            SetAsDone();
        }

    }
}
