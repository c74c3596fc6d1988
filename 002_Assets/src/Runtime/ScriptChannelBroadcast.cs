/*
 * Sends messageName to a ScriptChannel looked up by channelName on each call, and sends nothing if
 * no channel is found.
 */
using UnityEngine;

namespace CytaZa
{
	// Connect this anywhere to send events through a channel.
	[AddComponentMenu("CytaZa/Channel Broadcast")]
	public class ScriptChannelBroadcast : MonoBehaviour
	{
		[SerializeField] string channelName = "channel";
		[SerializeField] string messageName = "OnMessage";

		// Call this to communicate through a channel
		public void BroadcastToChannel()
		{
			ScriptChannel channel = ScriptChannel.Find(channelName);
			if (channel != null)
			{
				channel.Broadcast(messageName);
			}
		}

		/// <summary>
		/// Single int, float or string arguments are wrapped into a one-element array by params,
		/// while an object array is passed on as the argument list itself.
		/// </summary>
		public void BroadcastToChannel(int argument)									{ BroadcastMessage(argument); }
		public void BroadcastToChannel(float argument)								{ BroadcastMessage(argument); }
		public void BroadcastToChannel(string argument)								{ BroadcastMessage(argument); }
		public void BroadcastToChannel(object[] arguments)							{ BroadcastMessage(arguments); }
	
		void BroadcastMessage(params object[] args)
		{
			ScriptChannel channel = ScriptChannel.Find(channelName);
			if (channel != null)
			{
				channel.Broadcast(messageName, args);
			}
		}
	}
}
