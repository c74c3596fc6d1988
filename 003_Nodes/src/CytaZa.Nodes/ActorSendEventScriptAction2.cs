/*
 * Works like the one-argument send node, but reads an int, a float and a nullable raw argument and
 * passes all three to the four-argument SendEventToAllLinks before marking the action done.
 */
namespace CytaZa
{
  [ScriptNode("Actions/CytaZa/Actors/Actor Send Event #2", "Sends an event on an actor.")]
  public class ActorSendEventScriptAction2 : ScriptAction
  {
    [ScriptPort("actor", "The actor to send an event with.")]
    InputPort<ScriptActor> actor = new InputPort<ScriptActor>();

    [ScriptPort("eventName", "The name of the event to send."), ActorEventName]
    InputPort<string> eventName = new InputPort<string>();

    [ScriptPort("argumentInt", "The event integer argument.")]
    InputPort<int> argumentInt = new InputPort<int>();

    [ScriptPort("argumentFloat", "The event float argument.")]
    InputPort<float> argumentFloat = new InputPort<float>();

    [ScriptPort("argumentRaw", "The event raw argument."), AllowNull]
    InputPort<object> argumentRaw = new InputPort<object>();

    protected override void OnExecuted ()
    {
      ScriptActor a = actor.GetValue();
      if ((object)a != null) {
        string name = eventName.GetValue();
        if (!string.IsNullOrEmpty(name)) {
          // The three argument ports are read only after the name check passes, so nothing is read
          // when no event will be sent.
          int valueInt = argumentInt.GetValue();
          float valueFloat = argumentFloat.GetValue();
          object valueRaw = argumentRaw.GetValue();
          a.SendEventToAllLinks(name, valueInt, valueFloat, valueRaw);
        }
      }
      // Called on every path, including a null actor or an empty name.
      SetAsDone();
    }
  }
}
