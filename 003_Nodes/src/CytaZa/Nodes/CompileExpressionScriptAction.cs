/*
 * Parses a string into a ScriptExpression and publishes it for expression nodes such as the
 * advanced calc nodes. A null or empty string, or a parse failure, sets the result to null and
 * logs an error. The node finishes in every case, so the flow continues even when compiling fails.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Compiles a script expression from a string.
    /// </summary>
    [ScriptNode("Actions/Math/Advanced/Compile Expression", "Compiles a script expression from a string.")]
    internal sealed class CompileExpressionScriptAction : ScriptAction
    {
        [ScriptPort("expression", "The expression string to compile.")]
        InputPort<string> expression = new InputPort<string>();

        [ScriptPort("result", "The compiled expression result.")]
        OutputPort<ScriptExpression> result = new OutputPort<ScriptExpression>();

        protected override void OnExecuted()
        {
            string exp = expression.GetValue();
            if (string.IsNullOrEmpty(exp) == false)
            {
                // A new expression is built on every run, so earlier outputs are not changed by a
                // later parse.
                var compExp = new ScriptExpression();
                if (compExp.Parse(exp))
                    result.Value = compExp;
                else
                {
                    // The result is cleared so downstream nodes do not keep using an older
                    // compiled expression.
                    result.Value = null;
                    LogError("Unable to compile script expression. Error: " + compExp.ErrorString);
                }
            }
            else
            {
                result.Value = null;
                LogError("Unable to compile empty expression.");
            }
            // Runs on success and on both error paths.
            SetAsDone();
        }
    }
}
