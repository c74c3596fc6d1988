/*
 * Evaluates one expression four times, once per Vector4 component. The x components go straight
 * into the expression's variables, and the y, z and w components wait in three separate variable
 * sets. After each pass, the next set is copied over the same slots, so the passes must stay in x,
 * y, z, w order. The node does not branch and always finishes.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for values.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Advanced Calc Vector4", "Performs an advanced calculation for 4D Vectors.", Flags = ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class AdvancedCalcVec4ScriptAction : AdvancedCalcScriptAction<Vector4>
    {
        /// <summary>
        /// Each set is reused across runs and holds one component of every input until its pass.
        /// </summary>
        ScriptExpression.VariableSet variableSetY = new ScriptExpression.VariableSet();
        ScriptExpression.VariableSet variableSetZ = new ScriptExpression.VariableSet();
        ScriptExpression.VariableSet variableSetW = new ScriptExpression.VariableSet();

        protected override void OnExecuted()
        {
            ScriptExpression expVal = expression.GetValue();
            if (expVal != null)
            {
                // The number of input slots that SetVariableValues copies from each set. It is
                // zero when there are no dynamic inputs.
                int count = 0;
                if (dynamicInputs != null)
                {
                    count = dynamicInputs.Length;
                    for (int i = 0; i < dynamicInputs.Length; i++)
                    {
                        Vector4 val = dynamicInputs[i].GetValue();
                        expVal.SetVariableValue(i, val.x);
                        variableSetY.SetVariableValue(i, val.y);
                        variableSetZ.SetVariableValue(i, val.z);
                        variableSetW.SetVariableValue(i, val.w);
                    }
                }

                // Each copy replaces slots 0 to count-1 from the previous pass. For example, with
                // two inputs, slots 0 and 1 hold x values, then y values, then z values, then w
                // values.
                double x = expVal.ExecuteDouble();
                expVal.SetVariableValues(variableSetY, 0, count);
                double y = expVal.ExecuteDouble();
                expVal.SetVariableValues(variableSetZ, 0, count);
                double z = expVal.ExecuteDouble();
                expVal.SetVariableValues(variableSetW, 0, count);
                double w = expVal.ExecuteDouble();

                // Components are computed in double and narrowed to float only here.
                result.Value = new Vector4((float)x, (float)y, (float)z, (float)w);
            }
            // Runs even without an expression, leaving the previous result in place.
            SetAsDone();
        }
    }
}
