/*
 * Action node that sends an event to all links of the actor read from its input port, with a
 * single object argument that may be null. Nothing is sent for a null actor or for a null or empty
 * event name, and the node is marked done either way.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Actor Send Event #1", "Sends an event on an actor.")]
	internal sealed class ActorSendEventScriptAction : ScriptAction
	{
		internal ScriptActor ActorValue
		{
			get { return actor.GetValue(); }
		}
		internal string EventNameValue
		{
			get { return eventName.GetValue(); }
		}
		
		[ScriptPort("actor", "The actor to send an event with.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ActorEventName]
		[ScriptPort("eventName", "The name of the event to send.")]
		private InputPort<string> eventName = new InputPort<string>();
		[AllowNull]
		[ScriptPort("argument", "The event argument.")]
		private InputPort<object> argument = new InputPort<object>();
		
		protected override void OnExecuted()
		{
			ScriptActor actorRef = actor.GetValue();
			
			if (actorRef != null)
			{
				string eventNameValue = eventName.GetValue();
				// The argument is read before the name check, so it is read even when the send is
				// then skipped.
				object argumentValue = argument.GetValue();
				
				if (!string.IsNullOrEmpty(eventNameValue))
				{
					actorRef.SendEventToAllLinks(eventNameValue, argumentValue);
				}
			}
			
			SetAsDone();
		}
	}
}
