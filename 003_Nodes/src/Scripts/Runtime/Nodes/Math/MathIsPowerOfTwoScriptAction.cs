/*
 * Branches the graph on whether an integer input is a power of two. For example, 8 takes the true
 * path and 6 takes the false path.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Math Is Power Of Two", "Verifies that the value is a power of two.", UnityDocsFunction = "Mathf.IsPowerOfTwo")]
    internal sealed class MathIsPowerOfTwoScriptAction : BranchScriptAction
    {
        [ScriptPort("value", "The input value.")]
        private InputPort<int> input = new InputPort<int>();

        /// <summary>
        /// No SetAsDone call appears here. The branch base class's ExecuteOnTrue or ExecuteOnFalse
        /// carries execution onward instead.
        /// </summary>
        protected override void OnExecuted()
        {
            if (Mathf.IsPowerOfTwo(input))
            {
                ExecuteOnTrue();
            }
            else
            {
                ExecuteOnFalse();
            }
        }
    }
}
