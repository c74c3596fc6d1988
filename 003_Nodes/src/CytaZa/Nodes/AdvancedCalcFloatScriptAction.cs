/*
 * Evaluates a compiled expression in double precision with each float input stored as variable i.
 * The result is narrowed to float for the result port, and the node branches true when the result
 * is above zero. If no expression is connected, it finishes without firing either branch.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for float values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Float", "Performs an advanced calculation for floats.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcFloatScriptAction : AdvancedCalcBranchScriptAction<float>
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
                        float val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val);
                    }
                }
                // Evaluation stays in double. The branch below tests this double value, not the
                // narrowed float written to the port.
                double r = expVal.ExecuteDouble();
                result.Value = (float)r;
                // Zero, negative values and NaN go to onFalse.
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
