/*
 * Exposes Mathf angle-conversion and circle constants as global float variables. Each getter
 * returns a constant and each setter discards the value, so a write leaves the reading unchanged.
 */
using UnityEngine;

namespace CytaZa.GlobalVars
{
    public class MathDeg2RadVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            // Multiplying degrees by this gives radians: 90 × 0.0174533 ≈ 1.5708, the same as
            // HalfPI.
            get { return Mathf.Deg2Rad; }
            set { /*Read only*/ }
        }

        private MathDeg2RadVariable() : base("Math.Deg2Rad") { }
    }

    public class MathRad2DegVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Mathf.Rad2Deg; }
            set { /*Read only*/ }
        }

        private MathRad2DegVariable() : base("Math.Rad2Deg") { }
    }

    public class MathPIVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Mathf.PI; }
            set { /*Read only*/ }
        }

        private MathPIVariable() : base("Math.PI") { }
    }

    public class MathTwoPIVariable : GlobalScriptVariable<float>
    {
        /// <summary>
        /// Evaluated at compile time because Mathf.PI is a const; the result is about 6.2831855.
        /// </summary>
        private const float TwoPI = 2f * Mathf.PI;

        public override float Value
        {
            get { return TwoPI; }
            set { /*Read only*/ }
        }

        private MathTwoPIVariable() : base("Math.PIx2") { }
    }

    public class MathHalfPIVariable : GlobalScriptVariable<float>
    {
        /// <summary>
        /// About 1.5707964, also fixed at compile time.
        /// </summary>
        private const float HalfPI = 0.5f * Mathf.PI;

        public override float Value
        {
            get { return HalfPI; }
            set { /*Read only*/ }
        }

        private MathHalfPIVariable() : base("Math.HalfPI") { }
    }
}
