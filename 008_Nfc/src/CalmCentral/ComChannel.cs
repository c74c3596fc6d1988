using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalmCentral
{
    /// <summary>
    /// A named channel. Every user listening to it receives what is broadcast on it.
    /// Made by @see Communicator.FindOrCreateChannel.
    /// </summary>
    public class ComChannel
    {
        private readonly string name;
        private readonly List<ComUser> listeners = new List<ComUser>();

        internal ComChannel(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        internal List<ComUser> Listeners
        {
            get { return listeners; }
        }

        /// <summary>
        /// Delivers the message to every listener of the channel. A listener that throws
        /// is logged and the others still receive the message.
        /// </summary>
        public void Broadcast(ComUser sender, int messageID, object[] args)
        {
            foreach (ComUser user in listeners.ToArray())
            {
                if (user.Listener == null)
                    continue;
                try
                {
                    user.Listener.OnComMessageReceived(this, sender, messageID, args);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }
}
