/*
 * Node action that sends a named message over a channel taken from its input port, with up to
 * three optional arguments, and then marks itself done. Nothing is sent when the channel is null
 * or when the message name is null or empty.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Channels/Channel Broadcast", "Broadcasts a message in a specified channel.")]
    public class ChannelSendMessageScriptAction : ScriptAction
    {
        /// <summary>
        /// The channel instance.
        /// </summary>
        [StrictString(true, true, false, false, false, ExtraCharacters = "_")]
        [ScriptPort("channel", "The channel to broadcast to.")]
        private readonly InputPort<ScriptChannel> channel = new InputPort<ScriptChannel>();

        /// <summary>
        /// The name of the message.
        /// </summary>
        [StrictString(true, true, false, false, false, ExtraCharacters = "_")]
        [ScriptPort("messageName", "The name of the message to broadcast.")]
        private readonly InputPort<string> messageName = new InputPort<string>("OnMessage");

        /// <summary>
        /// The first argument.
        /// </summary>
        [AllowNull]
        [ScriptPort("arg1", "The first argument.")]
        private readonly InputPort<object> arg1 = new InputPort<object>();

        /// <summary>
        /// The second argument.
        /// </summary>
        [AllowNull]
        [ScriptPort("arg2", "The second argument.")]
        private readonly InputPort<object> arg2 = new InputPort<object>();

        /// <summary>
        /// The third argument.
        /// </summary>
        [AllowNull]
        [ScriptPort("arg3", "The third argument.")]
        private readonly InputPort<object> arg3 = new InputPort<object>();

        /// <summary>
        /// Called when the node is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            // The name and argument ports are read only after the channel is known to be non-null.
            ScriptChannel channelInstance = channel.GetValue();
            if (channelInstance != null)
            {
                string messageNameValue = messageName.GetValue();
                object argA = arg1.GetValue();
                object argB = arg2.GetValue();
                object argC = arg3.GetValue();

                if (!string.IsNullOrEmpty(messageNameValue))
                {
                    // If any one argument is set, all three go to the four-argument Broadcast,
                    // nulls included. For example, with only arg2 set the call is Broadcast(name,
                    // null, arg2, null). The name-only overload is used only when all three are
                    // null.
                    if (argA != null || argB != null || argC != null)
                    {
                        channelInstance.Broadcast(messageNameValue, argA, argB, argC);
                    }
                    else
                    {
                        channelInstance.Broadcast(messageNameValue);
                    }
                }
            }

            // This is reached on every path, including the skipped cases above, so the node
            // finishes whether or not a message was sent.
            SetAsDone();
        }
    }
}
