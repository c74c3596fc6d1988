/*
 * When executed, reads an actor, an event name and integer, float and raw arguments from its input
 * ports, and sends the event with all three arguments through SendEventToAllLinks on the actor. A
 * null actor, or a null or empty name, sends nothing, but the node still finishes.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Actor Send Event #2", "Sends an event on an actor.")]
	internal sealed class ActorSendEventScriptAction2 : ScriptAction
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
		[ScriptPort("argumentInt", "The event integer argument.")]
		private InputPort<int> argumentInt = new InputPort<int>();
		[ScriptPort("argumentFloat", "The event float argument.")]
		private InputPort<float> argumentFloat = new InputPort<float>();
		[AllowNull]
		[ScriptPort("argumentRaw", "The event raw argument.")]
		private InputPort<object> argumentRaw = new InputPort<object>();
		
		protected override void OnExecuted()
		{
			ScriptActor actorRef = actor.GetValue();
			
			if (actorRef != null)
			{
				string eventNameValue = eventName.GetValue();

				// The three arguments are read only after the actor and name checks pass.
				if (!string.IsNullOrEmpty(eventNameValue))
				{
					int argumentIntValue = argumentInt.GetValue();
					float argumentFloatValue = argumentFloat.GetValue();
					object argumentRawValue = argumentRaw.GetValue();
					actorRef.SendEventToAllLinks(eventNameValue, argumentIntValue, argumentFloatValue, argumentRawValue);
				}
			}
			
			// Every path reaches this call, so a skipped send still completes the node.
			SetAsDone();
		}
	}
}
