/*
 * Evaluates a compiled expression in 64-bit integer arithmetic with each long input stored as
 * variable i. It writes the result to the port unchanged and branches true when the result is
 * positive. If no expression is connected, it finishes without firing either branch.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for long values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Long", "Performs an advanced calculation for longs.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcLongScriptAction : AdvancedCalcBranchScriptAction<long>
    {
        protected override void OnExecuted()
        {
            var expVal = expression.GetValue();
            if (expVal != null)
            {
                if (dynamicInputs != null)
                {
                    for (int i = 0; i < dynamicInputs.Length; i++)
                    {
                        // Input order decides the variable index, so reordering ports changes
                        // which variable each value fills.
                        long val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val);
                    }
                }
                long r = expVal.ExecuteLong();
                result.Value = r;
                // A result of 0 goes to onFalse, the same as a negative one.
                if (r > 0)
                    ExecuteOnTrue();
                else
                    ExecuteOnFalse();
            }
            else
                SetAsDone();
        }
    }
}
