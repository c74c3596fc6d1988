/*
 * Combines two boolean inputs with OR, AND or XOR, chosen by the calcType port, and writes the
 * outcome to result before finishing. The node also supplies short labels such as "A | B" so the
 * calculation type reads as a formula. Any other enum value falls back to its default name.
 */
using System;

namespace CytaZa
{
    /// <summary>
    /// Makes boolean bitwise calculations.
    /// </summary>
    [ScriptNode("Actions/Math/Bool/Bool Bitwise", "Makes boolean bitwise calculations.")]
    internal sealed class BoolBitwiseScriptAction : ScriptAction
    {
        /// <summary>
        /// The values start at 0 in declaration order. Reordering them would change the meaning of
        /// a stored number.
        /// </summary>
        public enum CalcType : int
        {
            BitwiseOr,
            BitwiseAnd,
            BitwiseXor,
        }

        [ScriptPort("inputA", "The first input.")]
        InputPort<bool> inputA = new InputPort<bool>();
        [ScriptPort("inputB", "The second input.")]
        InputPort<bool> inputB = new InputPort<bool>();
        [ScriptPort("calcType", "The calculation type.")]
        InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The boolean result.")]
        OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            CalcType calc = calcType.GetValue();
            // Stays false when calc matches none of the cases, for example an integer cast outside
            // the enum.
            bool r = false;
            bool vA = inputA.GetValue();
            bool vB = inputB.GetValue();

            switch (calc)
            {
                case CalcType.BitwiseOr:
                    // On bools, |, & and ^ are logical operators that read both operands. For
                    // example, true ^ true gives false, and true | false gives true.
                    r = vA | vB;
                    break;
                case CalcType.BitwiseAnd:
                    r = vA & vB;
                    break;
                case CalcType.BitwiseXor:
                    r = vA ^ vB;
                    break;
            }

            result.Value = r;
            SetAsDone();
        }

        /// <summary>
        /// Other enums passed in use ToString, so only CalcType gets formula labels.
        /// </summary>
        protected override string GetEnumString(Enum enumObj)
        {
            if (enumObj is CalcType)
            {
                switch ((CalcType)enumObj)
                {
                    case CalcType.BitwiseOr: return "A | B";
                    case CalcType.BitwiseAnd: return "A & B";
                    case CalcType.BitwiseXor: return "A ^ B";
                }
            }
            // This is also reached for a CalcType value that matches none of the cases.
            return enumObj.ToString();
        }
    }
}
