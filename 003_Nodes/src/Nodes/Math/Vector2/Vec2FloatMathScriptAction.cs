/*
 * Scales a 2D vector by a float, multiplying or dividing every component depending on the selected
 * calculation type, and then marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Float Math",
        "Calculates a 2D Vector with a float.")]
    internal sealed class Vec2FloatMathScriptAction : ScriptAction
    {
        /// <summary>
        /// Selects the operation applied in OnExecuted; both members act on every component alike.
        /// </summary>
        public enum CalcType
        {
            Multiply,
            Divide
        }

        [ScriptPort("inputA", "The input 2D Vector.")]
        private InputPort<Vector2> inputA = new InputPort<Vector2>();

        [ScriptPort("inputB", "The input float.")]
        private InputPort<float> inputB = new InputPort<float>();

        [ScriptPort("calcType", "The calculation type.")]
        private InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The resulting 2D vector.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            var calcType = this.calcType.GetValue();
            var inputA = this.inputA.GetValue();
            var inputB = this.inputB.GetValue();

            switch (calcType)
            {
                case CalcType.Multiply:
                    // (2,6) times 0.5 gives (1,3).
                    result.Value = inputA * inputB;
                    break;
                case CalcType.Divide:
                    // Float division does not throw: (2,6) divided by 2 gives (1,3), and dividing
                    // by 0 gives infinite or NaN components.
                    result.Value = inputA / inputB;
                    break;
            }

            SetAsDone();
        }
    }
}
