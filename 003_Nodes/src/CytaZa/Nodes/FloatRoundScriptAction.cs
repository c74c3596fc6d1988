/*
 * Rounds the input to the nearest whole number with Mathf.Round; halfway values go to the even
 * number, so 2.5 gives 2 and 3.5 gives 4.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the input rounded to the nearest integer.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Round", "Returns the input rounded to the nearest integer.", UnityDocsFunction = "Mathf.Round")]
    internal sealed class FloatRoundScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Round(value);
            SetAsDone();
        }
    }
}
