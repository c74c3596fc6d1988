/*
 * Keeps a sleep angular velocity node usable in a graph without touching the rigidbody. Execution
 * goes straight to SetAsDone and no Rigidbody property is written. The warning check always
 * reports that the setting is no longer supported in Unity.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Rigidbody/Set/Set Rigidbody SleepAngularVelocity",
        "Sets the sleep angular velocity on a Rigidbody.",
        UnityDocsFunction = "Rigidbody-sleepAngularVelocity")]
    sealed class RigidbodySetSleepAngularVelocity : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("sleepAngularVelocity", "The sleep angular velocity value to set for the Rigidbody.")]
        InputPort<float> sleepAngularVelocity = new InputPort<float>();

        protected override void OnExecuted()
        {
            SetAsDone();
        }

        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            // The base class is asked first, so its warnings win and are returned unchanged. Only
            // when it reports nothing does this node supply its own message.
            if (base.EvaluateWarnings(out errorParam, out errorText))
            {
                return true;
            }

            // errorParam is left null, so the message is not tied to any port.
            errorParam = null;
            errorText = "This is no longer supported in Unity.";
            return true;
        }
    }
}
