/*
 * Applies one of four arithmetic operators to two float inputs and writes the result to the output
 * port, with the operator chosen at run time from the calcType input. OnExecuted reads all three
 * inputs, picks the operator through a switch, publishes the value and only then calls SetAsDone.
 * GetEnumString supplies short operator labels such as "A + B" for the CalcType values instead of
 * the raw enum names.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Float Calculation", "Makes math calculations on floats.")]
    internal sealed class MathFloatScriptAction : ScriptAction
    {
        public enum CalcType
        {
            Add,
            Subtract,
            Multiply,
            Divide
        }

        [ScriptPort("inputA", "The first input.")]
        private InputPort<float> inputA = new InputPort<float>();

        [ScriptPort("inputB", "The second input.")]
        private InputPort<float> inputB = new InputPort<float>();

        [ScriptPort("calcType", "The calculation type.")]
        private InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The result of the math calculation.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var type = calcType.GetValue();

            // Stays 0 when calcType holds a value none of the cases below match.
            float res = 0f;
            float input1 = inputA.GetValue();
            float input2 = inputB.GetValue();

            switch (type)
            {
                case CalcType.Add:
                    res = input1 + input2;
                    break;

                case CalcType.Subtract:
                    res = input1 - input2;
                    break;

                case CalcType.Multiply:
                    res = input1 * input2;
                    break;

                // Float division does not throw: a zero divisor gives positive or negative
                // infinity, and 0 divided by 0 gives NaN.
                case CalcType.Divide:
                    res = input1 / input2;
                    break;
            }

            result.Value = res;
            SetAsDone();
        }

        /// <summary>
        /// Maps each CalcType to an operator label. A CalcType value outside the listed cases falls
        /// back to its enum name, and any other enum type falls back to its own ToString.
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

                    case CalcType.Divide:
                        return "A / B";

                    default:
                        return type.ToString();
                }
            }
            return enumObj.ToString();
        }
    }
}
