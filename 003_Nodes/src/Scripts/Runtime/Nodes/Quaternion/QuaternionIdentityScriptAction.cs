/*
 * Outputs the identity quaternion, meaning no rotation, and marks the node done. It has no inputs.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Identity", "Returns the identity quaternion.", UnityDocsFunction = "Quaternion-identity")]
    internal sealed class QuaternionIdentityScriptAction : ScriptAction
    {
        [ScriptPort("quaternion", "The identity quaternion.")]
        private OutputPort<Quaternion> quaternion = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            quaternion.Value = Quaternion.identity;
            SetAsDone();
        }
    }
}
