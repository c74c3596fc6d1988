using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CalmCentral
{
    /// <summary>
    /// The communication system: users register by name, channels are found or created
    /// by name, and a user listens to a channel to receive what is broadcast on it.
    /// The system starts on its first use and then runs the static constructors of the
    /// classes marked with @see CommunicationInitializerAttribute.
    /// </summary>
    public static class Communicator
    {
        private static readonly Dictionary<string, ComUser> users = new Dictionary<string, ComUser>();
        private static readonly Dictionary<string, ComChannel> channels = new Dictionary<string, ComChannel>();

        static Communicator()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }

                foreach (Type type in types)
                {
                    if (type != null && type.IsDefined(typeof(CommunicationInitializerAttribute), false))
                        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                }
            }
        }

        /// <summary>
        /// Registers a user under a name not yet taken. The listener (may be null) receives
        /// the messages of the channels the user listens to. Returns null when the name is
        /// empty or taken.
        /// </summary>
        public static ComUser RegisterUser(string name, IComChannelListener listener)
        {
            if (string.IsNullOrEmpty(name) || users.ContainsKey(name))
                return null;

            ComUser user = new ComUser(name, listener);
            users.Add(name, user);
            return user;
        }

        /// <summary>
        /// Removes the user from the channels it listens to and frees its name.
        /// </summary>
        public static void UnregisterUser(ComUser user)
        {
            if (user == null)
                return;

            foreach (ComChannel channel in channels.Values)
                channel.Listeners.Remove(user);

            ComUser registered;
            if (users.TryGetValue(user.Name, out registered) && registered == user)
                users.Remove(user.Name);
        }

        public static ComChannel FindOrCreateChannel(string name)
        {
            ComChannel channel;
            if (!channels.TryGetValue(name, out channel))
            {
                channel = new ComChannel(name);
                channels.Add(name, channel);
            }
            return channel;
        }

        public static void ListenToChannel(ComUser user, ComChannel channel)
        {
            if (!channel.Listeners.Contains(user))
                channel.Listeners.Add(user);
        }

        public static void UnlistenToChannel(ComUser user, ComChannel channel)
        {
            channel.Listeners.Remove(user);
        }
    }
}
