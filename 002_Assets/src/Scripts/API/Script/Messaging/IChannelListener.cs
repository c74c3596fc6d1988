/*
 * A callback contract taking a ScriptChannel, a message name and object arguments.
 */
namespace CytaZa
{
    public interface IChannelListener
    {
        void OnMessageReceived(ScriptChannel channel, string messageName, object[] args);
    }
}
