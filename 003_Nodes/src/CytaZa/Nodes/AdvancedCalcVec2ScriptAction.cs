/*
 * Evaluates one expression once per vector component. Each input's x goes into the expression's
 * own variables, and each y goes into a separate variable set. The expression runs first for x;
 * then the y set is copied in and it runs again. Unlike the scalar nodes, this node has no branch
 * and always finishes right away.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Vector2", "Performs an advanced calculation for 2D Vectors.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcVec2ScriptAction : AdvancedCalcScriptAction<Vector2>
    {
        /// <summary>
        /// Kept as a field and reused on every run, it holds y components until the x pass has run.
        /// </summary>
        ScriptExpression.VariableSet variableSetY = new ScriptExpression.VariableSet();

        protected override void OnExecuted()
        {
            ScriptExpression expVal = expression.GetValue();
            if (expVal != null)
            {
                // Stays 0 when there are no dynamic inputs, so the copy below moves no variables.
                int count = 0;
                if (dynamicInputs != null)
                {
                    count = dynamicInputs.Length;
                    for (int i = 0; i < dynamicInputs.Length; i++)
                    {
                        Vector2 val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val.x);
                        variableSetY.SetVariableValue(i, val.y);
                    }
                }

                // Order matters: x must be evaluated before the y values overwrite the same
                // variable slots.
                double x = expVal.ExecuteDouble();
                expVal.SetVariableValues(variableSetY, 0, count);
                double y = expVal.ExecuteDouble();

                result.Value = new Vector2((float)x, (float)y);
            }
            // Runs even when no expression is connected, leaving the result port unchanged.
            SetAsDone();
        }
    }
}
