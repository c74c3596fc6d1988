/*
 * Flow-graph action node that sends a named message, with up to three optional arguments, to a
 * single ScriptComponent and branches on whether that component reported receiving it. A missing
 * component or an empty message name logs an error and takes the false branch.
 */
using CytaZa;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/CytaZa/Script/Send Message To ScriptComponent", "Send message to a specific ScriptComponent. Returns true if the ScriptComponent received the event.")]
    internal sealed class SendMessageToScriptComponentScriptAction : BranchScriptAction
    {
        [ScriptPort("scriptComponent", "The ScriptComponent whose script the event nodes will be invoked on.")]
        private InputPort<ScriptComponent> scriptComponent = new InputPort<ScriptComponent>();

        [StrictString(true, true, false, false, false, ExtraCharacters = "_")]
        [ScriptPort("messageName", "The name of the message to send.")]
        private InputPort<string> messageName = new InputPort<string>("OnMessage");

        [AllowNull]
        [ScriptPort("arg1", "The first argument.")]
        private InputPort<object> arg1 = new InputPort<object>();

        [AllowNull]
        [ScriptPort("arg2", "The second argument.")]
        private InputPort<object> arg2 = new InputPort<object>();

        [AllowNull]
        [ScriptPort("arg3", "The third argument.")]
        private InputPort<object> arg3 = new InputPort<object>();

        protected override void OnExecuted()
        {
            var objComp = scriptComponent.GetValue();
            if (objComp != null)
            {
                var msgName = messageName.GetValue();
                if (!string.IsNullOrEmpty(msgName))
                {
                    var value1 = arg1.GetValue();
                    var value2 = arg2.GetValue();
                    var value3 = arg3.GetValue();

                    bool hasReceived = false;
                    // Any non-null argument causes all three to be sent, so (null, 7, null) still
                    // passes three values; when all are null, the name-only call is used.
                    if (value1 != null || value2 != null || value3 != null)
                        hasReceived = objComp.SendMessage(msgName, value1, value2, value3);
                    else
                        hasReceived = objComp.SendMessage(msgName);

                    if (hasReceived)
                        ExecuteOnTrue();
                    else
                        ExecuteOnFalse();
                    // The early return stops success from also reaching the shared ExecuteOnFalse
                    // at the end of the method.
                    return;
                }
                else
                    LogError($"Could not send message to specific script component for game object {objComp.gameObject.name}, message name not specified.");
            }
            else
                LogError("Could not send message to specific script component, script component has not been set.");

            ExecuteOnFalse();
        }
    }
}
