/*
 * Graph event node that fires when a specific named event is raised on an actor, either one chosen
 * actor or any actor. OnActorEvent checks the incoming actor and name against the input ports. On
 * a match, it fills the actor and argument outputs before triggering the flow. Unlike the
 * any-event node, it has no event-name output, because the name is fixed by the input.
 */
using System;

namespace CytaZa
{
    [ScriptNode("Events/CytaZa/Actor Event", "Occurs on a specific actor event.", AllowInFunctions = false)]
    internal sealed class ActorEventScriptEvent : ScriptEvent
    {
        internal ScriptActor ActorValue
        {
            get { return actor.GetValue(); }
        }

        internal string EventNameValue
        {
            get { return eventName.GetValue(); }
        }

        [AllowNull]
        [ScriptPort("actor", "The actor. If not set, it will catch the event on all actors.")]
        private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();

        [ActorEventName]
        [ScriptPort("eventName", "The event name.")]
        private InputPort<string> eventName = new InputPort<string>();

        [ScriptPort("triggeredActor", "The triggered actor.")]
        private OutputPort<ScriptActor> triggeredActor = new OutputPort<ScriptActor>();
        [ScriptPort("argumentInt", "The argument integer.")]
        private OutputPort<int> argumentInt = new OutputPort<int>();
        [ScriptPort("argumentFloat", "The argument floating point.")]
        private OutputPort<float> argumentFloat = new OutputPort<float>();
        [ScriptPort("argumentRaw", "The argument raw object. Has to be casted.")]
        private OutputPort<object> argumentRaw = new OutputPort<object>();

        internal bool OnActorEvent(ScriptActor actor, string eventName, int argumentInt, float argumentFloat, object argumentRaw)
        {
            var actorValue = this.actor.GetValue();
            var eventValue = this.eventName.GetValue();

            if (actorValue == null || actorValue == actor)
            {
                // The null check is on the incoming name: a null incoming name matches whatever
                // eventName is set to. Otherwise the strings must be ordinally equal, which is
                // case-sensitive, so "Hit" does not match "hit".
                if (eventName == null || string.Equals(eventValue, eventName))
                {
                    triggeredActor.Value = actor;
                    this.argumentInt.Value = argumentInt;
                    this.argumentFloat.Value = argumentFloat;
                    this.argumentRaw.Value = argumentRaw;

                    OnEventOccured();

                    // True tells the caller the event was accepted; false means the actor or the
                    // name did not match.
                    return true;
                }
            }

            return false;
        }
    }
}
