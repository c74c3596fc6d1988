namespace CalmCentral
{
    /// <summary>
    /// A user of the communication system: a named module that sends on channels and,
    /// when it has a listener, receives what is broadcast on the channels it listens to.
    /// Made by @see Communicator.RegisterUser.
    /// </summary>
    public class ComUser
    {
        private readonly string name;
        private readonly IComChannelListener listener;

        internal ComUser(string name, IComChannelListener listener)
        {
            this.name = name;
            this.listener = listener;
        }

        public string Name
        {
            get { return name; }
        }

        internal IComChannelListener Listener
        {
            get { return listener; }
        }
    }
}
