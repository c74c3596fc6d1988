/*
 * Keeps a process-wide registry of named message channels and delivers string-named messages, with
 * optional arguments, to registered listeners. Channels are created only through FindOrCreate and
 * live in one static dictionary, so every caller using the same name shares one instance. Each
 * channel holds listeners for specific message names plus listeners that hear every message.
 * Broadcast calls the name-specific listeners first, then the catch-all ones. Listener lists may
 * not change while a broadcast is running, so add and remove calls must happen outside
 * OnMessageReceived.
 */
using System;
using System.Collections.Generic;

namespace CytaZa {
	public class ScriptChannel {
		public string Name {
			get {
				return channelName;
			}
		}
		public static int ChannelCount {
			get {
				return channels.Count;
			}
		}
		public static IEnumerable<string> ChannelNames {
			get {
				return channels.Keys;
			}
		}
		public static IEnumerable<ScriptChannel> Channels {
			get {
				return channels.Values;
			}
		}
		private string channelName = null;
		private bool isBroadcasting = false;
		/// <summary>
		/// Maps a message name to its listeners. It is created lazily on the first subscription,
		/// and a list stays in the map even after its last listener is removed.
		/// </summary>
		private Dictionary<string, List<IChannelListener>> messageListeners = null;
		/// <summary>
		/// Listeners that receive every message whatever its name; created lazily.
		/// </summary>
		private List<IChannelListener> allListeners = null;
		private ScriptChannel(string channelName) {
			this.channelName = channelName;
		}
		public void AddListener(IChannelListener listener) {
			// Broadcast walks these lists by index, so a change during delivery would skip or
			// repeat listeners; this flag turns such a change into an exception instead.
			if (isBroadcasting) throw new Exception("Not allowed to add listener during channel message receival!");
			if (allListeners == null) allListeners = new List<IChannelListener>();
			if (!allListeners.Contains(listener)) {
				allListeners.Add(listener);
			}
		}
		public void AddListener(IChannelListener listener, string messageName) {
			if (isBroadcasting) throw new Exception("Not allowed to add listener during channel message receival!");
			if (messageListeners == null) messageListeners = new Dictionary<string, List<IChannelListener>>();
			List<IChannelListener> listeners;
			if (!messageListeners.TryGetValue(messageName, out listeners)) {
				listeners = new List<IChannelListener>();
				messageListeners.Add(messageName, listeners);
			}
			if (!listeners.Contains(listener)) {
				listeners.Add(listener);
			}
		}
		/// <summary>
		/// Only detaches a catch-all subscription; per-message subscriptions of the same listener
		/// stay, see RemoveListenerFromAll.
		/// </summary>
		public void RemoveListener(IChannelListener listener) {
			if (isBroadcasting) throw new Exception("Not allowed to remove listener during channel message receival!");
			if (allListeners != null) {
				allListeners.Remove(listener);
			}
		}
		public void RemoveListener(IChannelListener listener, string messageName) {
			if (isBroadcasting) throw new Exception("Not allowed to remove listener during channel message receival!");
			if (messageListeners != null) {
				List<IChannelListener> listeners;
				if (messageListeners.TryGetValue(messageName, out listeners)) {
					listeners.Remove(listener);
				}
			}
		}
		public void RemoveListenerFromAll(IChannelListener listener) {
			if (isBroadcasting) throw new Exception("Not allowed to remove listener during channel message receival!");
			if (allListeners != null) {
				allListeners.Remove(listener);
			}
			if (messageListeners != null) {
				Dictionary<string, List<IChannelListener>>.ValueCollection values = messageListeners.Values;
				foreach (List<IChannelListener> messageListener in values) {
					messageListener.Remove(listener);
				}
			}
		}
		public void Broadcast(string messageName) {
			BroadcastMessage(messageName, null);
		}
		/// <summary>
		/// A call with only a name binds to the overload above and passes null arguments, while
		/// this one passes the params array.
		/// </summary>
		public void Broadcast(string messageName, params object[] args) {
			BroadcastMessage(messageName, args);
		}
		private void BroadcastMessage(string messageName, object[] args) {
			isBroadcasting = true;
			if (messageListeners != null) {
				List<IChannelListener> listeners;
				if (messageListeners.TryGetValue(messageName, out listeners)) {
					for (int i = 0;i < listeners.Count;i++) {
						listeners[i].OnMessageReceived(this, messageName, args);
					}
				}
			}
			if (allListeners != null) {
				for (int i = 0;i < allListeners.Count;i++) {
					allListeners[i].OnMessageReceived(this, messageName, args);
				}
			}
			isBroadcasting = false;
		}
		public static ScriptChannel Find(string channelName) {
			ScriptChannel channel;
			if (channels.TryGetValue(channelName, out channel)) return channel;
			return null;
		}
		public static ScriptChannel FindOrCreate(string channelName) {
			ScriptChannel channel;
			if (!channels.TryGetValue(channelName, out channel)) {
				channel = new ScriptChannel(channelName);
				channels.Add(channelName, channel);
			}
			return channel;
		}
		public override string ToString() {
			return channelName;
		}
		private static Dictionary<string, ScriptChannel> channels = new Dictionary<string, ScriptChannel>();
	}
}
