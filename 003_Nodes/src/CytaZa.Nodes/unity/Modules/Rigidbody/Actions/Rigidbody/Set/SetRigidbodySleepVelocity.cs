/*
 * Keeps a sleep velocity node usable in a graph without effect. Execution only calls SetAsDone and
 * changes nothing on the rigidbody. EvaluateWarnings returns true on every path with a fixed
 * unsupported-in-Unity message.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody SleepVelocity",
        "Sets the sleep velocity on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-sleepVelocity")]
    sealed class RigidbodySetSleepVelocity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("sleepVelocity", "The sleep velocity value to set for the Rigidbody.")]
        InputPort<float> sleepVelocity = new InputPort<float>();

        protected override void OnExecuted()
        {
            SetAsDone();
        }

        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            // Base warnings are checked first so they take precedence over this node's own
            // message.
            if (base.EvaluateWarnings(out errorParam, out errorText))
            {
                return true;
            }

            // With no parameter named, the message applies to the node as a whole.
            errorParam = null;
            errorText = "This is no longer supported in Unity.";
            return true;
        }
    }
}
