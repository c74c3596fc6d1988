/*
 * Evaluates a compiled expression with each dynamic double input stored as variable i and
 * publishes the double result. The node branches true when the result is above zero. If no
 * expression is connected, it finishes without touching the result or either branch.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for double values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Double", "Performs an advanced calculation for doubles.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcDoubleScriptAction : AdvancedCalcBranchScriptAction<double>
    {
        protected override void OnExecuted()
        {
            var expVal = expression.GetValue();
            if (expVal != null)
            {
                if (dynamicInputs != null)
                {
                    // Input i fills variable index i, so the first port (A) becomes variable 0.
                    for (int i = 0; i < dynamicInputs.Length; i++)
                    {
                        double val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val);
                    }
                }
                double r = expVal.ExecuteDouble();
                result.Value = r;
                // Zero, negative values and NaN all go to onFalse, because NaN > 0 is false.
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
