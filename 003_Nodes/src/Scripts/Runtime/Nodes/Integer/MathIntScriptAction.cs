/*
 * Applies one of ten arithmetic, bitwise or shift operators to two int inputs and publishes the
 * result before marking the node done. The operator comes from the calcType input at execution
 * time. GetEnumString turns each CalcType into a short label such as "A &~ B", which keeps the
 * operator list readable. Values that match no case leave the result at 0.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Integer Calculation", "Makes math calculations on integers.")]
    internal sealed class MathIntScriptAction : ScriptAction
    {
        public enum CalcType
        {
            Add,
            Subtract,
            Multiply,
            Divide,
            BitwiseOr,
            BitwiseAnd,
            BitwiseAndNot,
            BitwiseXor,
            ShiftLeft,
            ShiftRight,
        }

        [ScriptPort("inputA", "The first input.")]
        private InputPort<int> inputA = new InputPort<int>();

        [ScriptPort("inputB", "The second input.")]
        private InputPort<int> inputB = new InputPort<int>();

        [ScriptPort("calcType", "The calculation type.")]
        private InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The result of the math calculation.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            var type = calcType.GetValue();

            // Holds 0 if calcType matches none of the cases below.
            int res = 0;
            int input1 = inputA.GetValue();
            int input2 = inputB.GetValue();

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

                // Integer division truncates toward zero, so -7 / 2 gives -3. A zero divisor
                // raises DivideByZeroException, which stops this method before SetAsDone runs.
                case CalcType.Divide:
                    res = input1 / input2;
                    break;

                case CalcType.BitwiseOr:
                    res = input1 | input2;
                    break;

                case CalcType.BitwiseAnd:
                    res = input1 & input2;
                    break;

                // Clears in A every bit that is set in B. For example, 12 (1100) and 10 (1010)
                // give 1100 & 0101 = 0100, which is 4.
                case CalcType.BitwiseAndNot:
                    res = input1 & ~input2;
                    break;

                case CalcType.BitwiseXor:
                    res = input1 ^ input2;
                    break;

                // C# uses only the low five bits of an int shift count, so a count of 33 behaves
                // like 1: 1 << 33 gives 2.
                case CalcType.ShiftLeft:
                    res = input1 << input2;
                    break;

                // This is an arithmetic shift that keeps the sign bit, so -8 >> 1 gives -4.
                case CalcType.ShiftRight:
                    res = input1 >> input2;
                    break;
            }

            result.Value = res;
            SetAsDone();
        }

        /// <summary>
        /// Returns the operator label for each CalcType. A CalcType outside the listed cases shows
        /// its enum name, and any other enum type falls back to its own ToString.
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

                    case CalcType.BitwiseOr:
                        return "A | B";

                    case CalcType.BitwiseAnd:
                        return "A & B";

                    case CalcType.BitwiseAndNot:
                        return "A &~ B";

                    case CalcType.BitwiseXor:
                        return "A ^ B";

                    case CalcType.ShiftLeft:
                        return "A << B";

                    case CalcType.ShiftRight:
                        return "A >> B";

                    default:
                        return type.ToString();
                }
            }
            return enumObj.ToString();
        }
    }
}
