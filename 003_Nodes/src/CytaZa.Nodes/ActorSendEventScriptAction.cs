/*
 * Reads an actor, an event name and a nullable argument from input ports, hands them to the
 * actor's SendEventToAllLinks, then marks the action done.
 */
namespace CytaZa
{
  [ScriptNode("Actions/CytaZa/Actors/Actor Send Event #1", "Sends an event on an actor.")]
  public class ActorSendEventScriptAction : ScriptAction
  {
    [ScriptPort("actor", "The actor to send an event with.")]
    InputPort<ScriptActor> actor = new InputPort<ScriptActor>();

    [ScriptPort("eventName", "The name of the event to send."), ActorEventName]
    InputPort<string> eventName = new InputPort<string>();

    [ScriptPort("argument", "The event argument."), AllowNull]
    InputPort<object> argument = new InputPort<object>();

    protected override void OnExecuted ()
    {
      ScriptActor a = actor.GetValue();
      // Casting to object makes this a plain reference check that ignores any == overload on
      // ScriptActor.
      if ((object)a != null) {
        string name = eventName.GetValue();
        object value = argument.GetValue();
        if (!string.IsNullOrEmpty(name)) {
          a.SendEventToAllLinks(name, value);
        }
      }
      // Reached on every path, so a null actor or empty name just skips the send.
      SetAsDone();
    }
  }
}
