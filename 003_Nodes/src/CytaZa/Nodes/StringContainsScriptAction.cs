/*
 * Branches true when stringA contains stringB, using String.Contains with ordinal, case-sensitive
 * matching.
 */
using System;
using System.Linq;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Verifies a string contains another string.
    /// </summary>
    [ScriptNode("Actions/Logics/String Contains", "Verifies a string contains another string.")]
    internal sealed class StringContainsScriptAction : BranchScriptAction
    {
        [ScriptPort("stringA", "The first string.")]
        InputPort<string> stringA = new InputPort<string>();
        [ScriptPort("stringB", "The second string.")]
        InputPort<string> stringB = new InputPort<string>();

        protected override void OnExecuted()
        {
            string sA = stringA.GetValue();
            string sB = stringB.GetValue();

            // If either string is null, the node takes the false path instead of calling Contains.
            bool contains = false;
            if (sA != null && sB != null)
                contains = sA.Contains(sB);
            
            if (contains)
                ExecuteOnTrue();
            else
                ExecuteOnFalse();
        }
    }
}
