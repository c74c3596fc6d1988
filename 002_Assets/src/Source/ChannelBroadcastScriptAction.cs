/*
 * When executed, broadcasts a named message with up to three optional arguments on the channel
 * read from its input port, then marks itself done. A null channel, or a null or empty message
 * name, skips the broadcast. The message name defaults to OnMessage.
 */
using System;

using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Channels/Channel Broadcast", "Broadcasts a message in a specified channel.", OldClassFullName = "CytaZa.ChannelSendMessageScriptAction")]
	internal sealed class ChannelBroadcastScriptAction : ScriptAction
	{
		internal ScriptChannel ChannelValue
		{
			get { return channel.GetValue(); }
		}
		internal string MessageNameValue
		{
			get { return messageName.GetValue(); }
		}
		
		[StrictString(true, true, false, false, false, ExtraCharacters = "_")]
		[ScriptPort("channel", "The channel to broadcast to.")]
		private InputPort<ScriptChannel> channel = new InputPort<ScriptChannel>();
		[StrictString(true, true, false, false, false, ExtraCharacters = "_")]
		[ScriptPort("messageName", "The name of the message to broadcast.")]
		private InputPort<string> messageName = new InputPort<string>("OnMessage");
		[AllowNull]
		[ScriptPort("arg1", "The first argument.")]
		private InputPort<System.Object> arg1 = new InputPort<object>();
		[AllowNull]
		[ScriptPort("arg2", "The second argument.")]
		private InputPort<System.Object> arg2 = new InputPort<object>();
		[AllowNull]
		[ScriptPort("arg3", "The third argument.")]
		private InputPort<System.Object> arg3 = new InputPort<object>();
		
		protected override void OnExecuted()
		{
			ScriptChannel channelValue = channel.GetValue();
			
			if (channelValue != null)
			{
				string messageNameValue = messageName.GetValue();
				object arg1Value = arg1.GetValue();
				object arg2Value = arg2.GetValue();
				object arg3Value = arg3.GetValue();

				if (!string.IsNullOrEmpty(messageNameValue))
				{
					// If any argument is set, all three go out as one array in port order, with
					// nulls kept: setting only arg2 gives { null, arg2, null }. When all three are
					// null, the overload without arguments is used.
					if (arg1Value != null || arg2Value != null || arg3Value != null)
						channelValue.Broadcast(messageNameValue, new object[] { arg1Value, arg2Value, arg3Value });
					else channelValue.Broadcast(messageNameValue);
				}
			}
			
			SetAsDone();
		}
	}
}
