using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sends a message to a specific game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/GameObject Send Message", "Sends a message to a specific game object.", UnityDocsFunction = "GameObject.SendMessage")]
    internal sealed class GameObjectSendMessageScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            GameObject objectValue = gameObject.GetValue();
            if (objectValue != null)
            {
                objectValue.SendMessage(methodName.GetValue(), options.GetValue());
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The game object.</summary>
        [ScriptPort("gameObject", "The game object to send a message to.")]
        private InputPort<GameObject> gameObject = new InputPort<GameObject>();

        /// <summary>The name of the method.</summary>
        [ScriptPort("methodName", "The name of the method.")]
        private InputPort<string> methodName = new InputPort<string>();

        /// <summary>The message options.</summary>
        [ScriptPort("options", "The options of the message.")]
        private InputPort<SendMessageOptions> options = new InputPort<SendMessageOptions>(SendMessageOptions.RequireReceiver);
    }
}
