/*
 * Applies add, subtract or component-wise multiply to two 2D vectors based on the selected
 * calculation type, writes the result and marks the node done. It also supplies formula-style
 * labels for the calculation type in place of member names.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Calculation",
        "Makes math calculations on 2D vectors.")]
    internal sealed class MathVec2ScriptAction : ScriptAction
    {
        public enum CalcType
        {
            Add,
            Subtract,
            Multiply
        }

        [ScriptPort("inputA", "The first input.")]
        private InputPort<Vector2> inputA = new InputPort<Vector2>();
        [ScriptPort("inputB", "The second input.")]
        private InputPort<Vector2> inputB = new InputPort<Vector2>();
        [ScriptPort("calcType", "The calculation type.")]
        private InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The result of the math calculation.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            CalcType type = calcType.GetValue();
            // Starts at zero so a type that matches no case still publishes the zero vector.
            Vector2 calcResult = Vector2.zero;

            Vector2 a = inputA.GetValue();
            Vector2 b = inputB.GetValue();

            switch (type)
            {
                case CalcType.Add:
                    calcResult = a + b;
                    break;

                case CalcType.Subtract:
                    calcResult = a - b;
                    break;

                case CalcType.Multiply:
                    // Both 2D vectors convert to 3D with z 0, Scale multiplies matching
                    // components, and the result converts back dropping z: (1,2) and (3,4) give
                    // (3,8).
                    calcResult = Vector3.Scale(a, b);
                    break;

            }

            result.Value = calcResult;
            SetAsDone();
        }

        /// <summary>
        /// Returns the formula text for CalcType values and falls back to the enum's own name for
        /// any other enum type or an unlisted value.
        /// </summary>
        protected override string GetEnumString(Enum enumObj)
        {
            if (enumObj is CalcType type)
            {
                switch (type)
                {
                    case CalcType.Add:
                        return "A + B";
                    case CalcType.Subtract:
                        return "A - B";
                    case CalcType.Multiply:
                        return "A * B";
                    default:
                        return enumObj.ToString();
                }
            }
            return enumObj.ToString();
        }
    }
}
