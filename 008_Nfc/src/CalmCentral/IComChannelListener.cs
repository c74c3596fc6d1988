namespace CalmCentral
{
    /// <summary>
    /// Receives the messages broadcast on the channels a user listens to. A message is
    /// either an id (an int, often a module's own enum) or a name.
    /// </summary>
    public interface IComChannelListener
    {
        void OnComMessageReceived(ComChannel channel, ComUser sender, int messageID, object[] args);

        void OnComMessageReceived(ComChannel channel, ComUser sender, string messageName, object[] args);
    }
}
