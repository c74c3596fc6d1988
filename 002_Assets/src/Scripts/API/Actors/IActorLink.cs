/*
 * Contract for an object that connects and disconnects script actors, exposes a name and
 * GameObject, and sends named events with optional arguments.
 */
using UnityEngine;

namespace CytaZa
{
    public interface IActorLink
    {
        string ActorName { get; }
        GameObject ActorObject { get; }
        void ActorConnect(ScriptActor actor);
        void ActorDisconnect(ScriptActor actor);
        void SendEvent(string eventName);
        bool SendEvent(string eventName, object argument);
        bool SendEvent(string eventName, int argumentInt, float argumentFloat, object argumentRaw);
    }
}
