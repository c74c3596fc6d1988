/*
 * Writes the absolute value of the input using Mathf.Abs, so -2.5 gives 2.5 and 3 stays 3.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the absolute (positive) value of a floating-point value.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Abs", "Returns the absolute (positive) value of a floating-point value.", UnityDocsFunction = "Mathf.Abs")]
    internal sealed class FloatAbsScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // The node finishes right away; it has no branches.
            result.Value = Mathf.Abs(value);
            SetAsDone();
        }
    }
}
