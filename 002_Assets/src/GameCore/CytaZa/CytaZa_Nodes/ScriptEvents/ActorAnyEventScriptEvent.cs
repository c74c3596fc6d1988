/*
 * Graph event node that fires for any event raised on an actor, optionally filtered to one actor.
 * A caller passes each event to OnActorEvent. On a match, it copies the actor, the event name and
 * all three arguments into the output ports before triggering the event's flow, so downstream
 * nodes read the values of that event.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Events/CytaZa/Actor Any Event", "Occurs on any actor event.", AllowInFunctions = false)]
    internal sealed class ActorAnyEventScriptEvent : ScriptEvent
    {
        /// <summary>
        /// Exposes the configured filter actor; null means events from every actor are accepted.
        /// </summary>
        internal ScriptActor ActorValue
        {
            get { return actor.GetValue(); }
        }

        [AllowNull]
        [ScriptPort("actor", "The actor. If not set, it will catch events on all actors.")]
        private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();

        [ScriptPort("triggeredActor", "The triggered actor.")]
        private OutputPort<ScriptActor> triggeredActor = new OutputPort<ScriptActor>();
        [ScriptPort("eventName", "The triggered event name.")]
        private OutputPort<string> eventName = new OutputPort<string>();
        [ScriptPort("argumentInt", "The argument integer.")]
        private OutputPort<int> argumentInt = new OutputPort<int>();
        [ScriptPort("argumentFloat", "The argument floating point.")]
        private OutputPort<float> argumentFloat = new OutputPort<float>();
        [ScriptPort("argumentRaw", "The argument raw object. Has to be casted.")]
        private OutputPort<object> argumentRaw = new OutputPort<object>();

        internal bool OnActorEvent(ScriptActor actor, string eventName, int argumentInt, float argumentFloat, object argumentRaw)
        {
            var actorValue = this.actor.GetValue();
            // A null input matches every actor; otherwise only an actor equal to the configured
            // one passes.
            if (actorValue == null || actorValue == actor)
            {
                triggeredActor.Value = actor;
                this.eventName.Value = eventName;
                this.argumentInt.Value = argumentInt;
                this.argumentFloat.Value = argumentFloat;
                this.argumentRaw.Value = argumentRaw;

                OnEventOccured();

                // Returns true only when the event was accepted and fired, and false when the
                // actor filter rejected it.
                return true;
            }

            return false;
        }
    }
}
