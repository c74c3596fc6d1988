/*
 * Compares two ulong inputs with the operator chosen in compareType and reports whether the
 * condition holds. The base branch node uses that answer to pick its path.
 */
namespace CytaZa
{
    /// <summary>
    /// Branches in two separate paths.
    /// </summary>
    [ScriptNode("Actions/Logics/ULong Branch", "Branches in two separate paths.")]
    internal sealed class ULongBranchScriptAction : CompareBranchScriptAction<ulong>
    {
        protected override bool IsConditionTrue()
        {
            var compType = compareType.GetValue();
            var valA = inputA.GetValue();
            var valB = inputB.GetValue();
            // CompareTo returns a negative, zero or positive number. For example, A = 3 and B = 5
            // give a negative result, so LessThan is true.
            int result = valA.CompareTo(valB);
            switch (compType)
            {
                case CompareType.EqualTo:
                    return result == 0;
                case CompareType.NotEqualTo:
                    return result != 0;
                case CompareType.LessThan:
                    return result < 0;
                case CompareType.LessThanEqual:
                    return result <= 0;
                case CompareType.GreaterThan:
                    return result > 0;
                case CompareType.GreaterThanEqual:
                    return result >= 0;
            }
            // Any compareType outside the listed cases counts as false.
            return false;
        }
    }
}
