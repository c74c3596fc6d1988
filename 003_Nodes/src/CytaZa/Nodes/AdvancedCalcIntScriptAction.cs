/*
 * Evaluates a compiled expression in 64-bit integer arithmetic with each int input stored as
 * variable i. The result is narrowed to int for the result port, and the node branches true when
 * the result is positive. If no expression is connected, it finishes without firing either branch.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for int values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Integer", "Performs an advanced calculation for integers.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcIntScriptAction : AdvancedCalcBranchScriptAction<int>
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
                        int val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val);
                    }
                }
                // ExecuteLong is used so the branch below tests the full 64-bit value. The port
                // receives the result cast to int.
                long r = expVal.ExecuteLong();
                result.Value = (int)r;
                // A result of 0 or below takes onFalse, for example 0 or -4.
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
