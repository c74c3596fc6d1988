/*
 * Applies add, subtract, component-wise multiply or cross product to two 3D vectors according to
 * the chosen calculation type, writes the result and marks the node done. It also turns the
 * calculation type into formula-style labels.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Vector3 Calculation",
        "Makes math calculations on 3D vectors.")]
    internal sealed class MathVec3ScriptAction : ScriptAction
    {
        public enum CalcType
        {
            Add,
            Subtract,
            Multiply,
            Cross
        }

        /// <summary>
        /// Returns a constant width in place of the base class's value.
        /// </summary>
        public override float NodeWidth => 220f;

        [ScriptPort("inputA", "The first input.")]
        private InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("inputB", "The second input.")]
        private InputPort<Vector3> inputB = new InputPort<Vector3>();
        [ScriptPort("calcType", "The calculation type.")]
        private InputPort<CalcType> calcType = new InputPort<CalcType>();

        [ScriptPort("result", "The result of the math calculation.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            CalcType type = calcType.GetValue();
            // Starts at zero so a type that matches no case publishes the zero vector.
            Vector3 calcResult = Vector3.zero;

            Vector3 a = inputA.GetValue();
            Vector3 b = inputB.GetValue();

            switch (type)
            {
                case CalcType.Add:
                    calcResult = a + b;
                    break;

                case CalcType.Subtract:
                    calcResult = a - b;
                    break;

                case CalcType.Multiply:
                    // Multiplies matching components: (1,2,3) and (4,5,6) give (4,10,18).
                    calcResult = Vector3.Scale(a, b);
                    break;

                case CalcType.Cross:
                    // Order matters: (1,0,0) x (0,1,0) gives (0,0,1), while swapping the inputs
                    // gives (0,0,-1).
                    calcResult = Vector3.Cross(a, b);
                    break;
            }

            result.Value = calcResult;
            SetAsDone();
        }

        /// <summary>
        /// Maps each CalcType member to its formula text, using "A x B" for the cross product, and
        /// falls back to the enum's own name for other enum types or unlisted values.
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
                    case CalcType.Cross:
                        return "A x B";
                    default:
                        return enumObj.ToString();
                }
            }
            return enumObj.ToString();
        }
    }
}
