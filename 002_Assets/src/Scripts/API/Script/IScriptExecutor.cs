/*
 * A contract for adding TriggerPort objects to a queue and executing triggers.
 */
namespace CytaZa
{
    public interface IScriptExecutor
    {
        void ExecuteTriggers();
        void AddTriggerToQueue(TriggerPort trigger);
    }
}
