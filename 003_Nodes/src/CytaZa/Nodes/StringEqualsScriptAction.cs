/*
 * Branches on whether two strings are equal under invariant-culture rules. ignoreCase chooses
 * whether case is ignored.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Verifies if two strings are the same.
    /// </summary>
    [ScriptNode("Actions/Logics/String Equals", "Verifies if two strings are the same.")]
    internal sealed class StringEqualsScriptAction : BranchScriptAction
    {
        [ScriptPort("stringA", "The string to compare.")]
        InputPort<string> stringA = new InputPort<string>();
        /// <summary>
        /// stringB may be null; the static string.Equals treats two nulls as equal and a single
        /// null as unequal.
        /// </summary>
        [AllowNull]
        [ScriptPort("stringB", "The string to compare with.")]
        InputPort<string> stringB = new InputPort<string>();
        [ScriptPort("ignoreCase", "If case is ignored when comparing the strings.")]
        InputPort<bool> ignoreCase = new InputPort<bool>(false);

        protected override void OnExecuted()
        {
            // For example, "Abc" and "aBC" are equal only when ignoreCase is true.
            StringComparison comparison = ignoreCase.GetValue() ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
            bool equal = string.Equals(stringA.GetValue(), stringB.GetValue(), comparison);
            if (equal)
                ExecuteOnTrue();
            else
                ExecuteOnFalse();
        }
    }
}
