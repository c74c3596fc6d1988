/*
 * Flow-graph action node that delivers a named message, with up to three optional arguments, to
 * every ScriptComponent on one GameObject. It continues on the true branch if any component
 * reported receiving the message, and on the false branch otherwise. A missing GameObject, a
 * GameObject with no ScriptComponents, or an empty message name each log an error and take the
 * false branch.
 */
using CytaZa;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/CytaZa/Script/Send Message To GameObject", "Send message to a specific GameObject's ScriptComponent(s). Returns true if at least one ScriptComponent received the event.")]
    internal sealed class SendMessageToGameObjectScriptAction : BranchScriptAction
    {
        [ScriptPort("gameObject", "The GameObject whose script components the event nodes will be invoked on. It will be invoked on all of this GameObject's ScriptComponents.")]
        private InputPort<GameObject> gameObject = new InputPort<GameObject>();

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
            var gameobject = gameObject.GetValue();
            if (gameobject != null)
            {
                var scriptComps = gameobject.GetComponents<ScriptComponent>();
                if (scriptComps != null && scriptComps.Length > 0)
                {
                    var msgName = messageName.GetValue();
                    if (!string.IsNullOrEmpty(msgName))
                    {
                        var value1 = arg1.GetValue();
                        var value2 = arg2.GetValue();
                        var value3 = arg3.GetValue();

                        // The results are combined with |= rather than ||, so every component
                        // still gets the message after one has returned true; for results false,
                        // true, false the outcome is true.
                        bool hasReceived = false;
                        for (int i=0; i<scriptComps.Length; ++i)
                        {
                            // If any argument is set, all three are passed, including the null
                            // ones; for example, arg1 = 5 alone sends (name, 5, null, null). With
                            // no argument set, the name-only overload is used.
                            if (value1 != null || value2 != null || value3 != null)
                                hasReceived |= scriptComps[i].SendMessage(msgName, value1, value2, value3);
                            else
                                hasReceived |= scriptComps[i].SendMessage(msgName);
                        }

                        if (hasReceived)
                            ExecuteOnTrue();
                        else
                            ExecuteOnFalse();
                        // Returning here keeps the success path from also reaching the
                        // ExecuteOnFalse at the end, which only the error branches fall through
                        // to.
                        return;
                    }
                    else
                        LogError($"Could not send message to game object {gameobject.name}, message name not specified.");
                }
                else
                    LogError($"Could not send message to game object {gameobject.name}, no ScriptComponents found on the game object.");
            }
            else
                LogError("Could not send message to specific game object, game object has not been set.");

            ExecuteOnFalse();
        }
    }
}
