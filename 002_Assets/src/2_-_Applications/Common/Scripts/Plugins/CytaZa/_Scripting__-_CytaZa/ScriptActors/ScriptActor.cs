using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CytaZa
{
	/// <summary>Actor instance of a script. Actors can only be created from within the Unity editor.</summary>
	public sealed class ScriptActor : IHierarchyItem
	{
		#region Public properties.
		/// <summary>The script this actor is a part of.</summary>
		public Script Script { get { return parentScript; } }
		/// <summary>The name of the actor.</summary>
		public string Name { get { return name; } internal set { name = value; } }
		/// <summary>The hierarchy path of the actor.</summary>
		public string Path { get { return path; } internal set { path = value; } }
		/// <summary>Full path, concatenating the hierarchy path and the name.</summary>
		public string FullPath { get { return (path != null && path.Length > 0) ? (path+"/"+name) : (name); } }
		/// <summary>Tooltip text for this script actor.</summary>
		public string TooltipText { get { return tooltip; } set { tooltip = value; } }
		/// <summary>(Read Only) List of the event names this actor can send.</summary>
		public string[] EventNames { get { return eventNames; } }
		/// <summary>Returns true if any actor exist that we can send events to.</summary>
		public bool Exists { get { return gameObject != null; } }
		/// <summary>Returns the current attached actor link, if any.</summary>
		public IActorLink ActorLink { get { return actorLink; } }
		/// <summary>Returns the game object of the attached ActorLink.</summary>
		public GameObject GameObject { get { return gameObject; } }
		/// <summary>Returns the Transform component of the GameObject.</summary>
		public Transform Transform { get { return transform; } }
		/// <summary>Hierarchy item: text to display.</summary>
		public string HierarchyText { get { return name; } }
		/// <summary>Hierarchy item: path of this object in the hierarchy.</summary>
		public string HierarchyPath { get { return path; } }
		/// <summary>Hierarchy item: text to display when hovering with mouse cursor.</summary>
		public string HierarchyTooltip { get { return tooltip; } }
		#endregion

		#region Private variables.
		private Script parentScript = null;
		private string name = null;
		private string path = null;
		private string tooltip = null;
		private string[] eventNames = null;
		private IActorLink actorLink = null;
		private GameObject gameObject = null;
		private Transform transform = null;
		#endregion
		#region Public functions.
		/// <summary>Changes hierarchy path of this actor.</summary>
		public void MoveInHierarchy(string newPath)
		{
			if(newPath != null && newPath.Length == 0) newPath = null;
			this.path = newPath;
			parentScript.SetModified();
		}
		#region GetComponent.
		/// <summary>Returns the component of type T if the game object has one attached. Otherwise null.</summary>
		public T GetComponent<T>() where T : Component
		{
			if(gameObject != null)
				return gameObject.GetComponent<T>();
			return default(T);
		}
		/// <summary>Returns the component of Type type if the game object has one attached. Otherwise null.</summary>
		public Component GetComponent(Type componentType)
		{
			if(gameObject != null && componentType != null)
				return gameObject.GetComponent(componentType);
			return null;
		}
		/// <summary>Returns the components of Type type in the GameObject.</summary>
		public T[] GetComponents<T>() where T : Component
		{
			if(gameObject != null)
				return gameObject.GetComponents<T>();
			return new T[0];
		}
		/// <summary>Returns the components of Type type in the GameObject.</summary>
		public Component[] GetComponents(Type componentType)
		{
			if(gameObject != null && componentType != null)
				return gameObject.GetComponents(componentType);
			return new Component[0];
		}
		/// <summary>Returns the component of Type type in the GameObject or any of its children using depth first search.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			if(gameObject != null)
				return gameObject.GetComponentInChildren<T>();
			return default(T);
		}
		/// <summary>Returns the component of Type type in the GameObject or any of its children using depth first search.</summary>
		public Component GetComponentInChildren(Type componentType)
		{
			if(gameObject != null && componentType != null)
				return gameObject.GetComponentInChildren(componentType);
			return null;
		}
		/// <summary>Returns all components of Type type in the GameObject or any of its children.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			if(gameObject != null)
				return gameObject.GetComponentsInChildren<T>();
			return new T[0];
		}
		/// <summary>Returns all components of Type type in the GameObject or any of its children.</summary>
		public Component[] GetComponentsInChildren(Type componentType)
		{
			if(gameObject != null && componentType != null)
				return gameObject.GetComponentsInChildren(componentType);
			return new Component[0];
		}
		/// <summary>Returns a component if it exist, if not, it'll create one and return it attached to this actor.</summary>
		public T GetOrAddComponent<T>() where T : Component
		{
			if(gameObject != null)
			{
				T comp = gameObject.GetComponent<T>();
				if(comp == null)
				{
					comp = gameObject.AddComponent<T>();
				}
				return comp;
			}
			return default(T);
		}
		/// <summary>Returns a new component attached to this actor.</summary>
		public T AddComponent<T>() where T : Component
		{
			if(gameObject != null)
				return gameObject.AddComponent<T>();
			return default(T);
		}
		#endregion
		#region Events.
		internal bool Register(IActorLink actorLink)
		{
			if(actorLink == null) throw new ArgumentNullException("actorLink", "The actor link cannot be null.");
			GameObject newActorObject = actorLink.ActorObject;
			if(this.actorLink != null) //Actor already has a link.
			{
				Debug.LogWarning("A script actor with the name ["+name+"] has been registered more than once.", newActorObject);
				return false;
			}
			this.actorLink = actorLink;
			this.gameObject = newActorObject;
			this.transform = newActorObject.transform;
			SendEvent(ScriptActorEvents.ActorCreated);
			return true;
		}
		internal bool Unregister(IActorLink actorLink)
		{
			if(actorLink == this.actorLink)
			{
				this.actorLink = null;
				this.gameObject = null;
				this.transform = null;
				SendEvent(ScriptActorEvents.ActorDestroy);
				return true;
			}
			Debug.LogWarning("Attempted to unregister actor link without ownership.", actorLink != null ? actorLink.ActorObject : null);
			return false;
		}

		/// <summary>Sends an event to this actor, making any attached actor links executes it. Returns true on success.</summary>
		public bool SendEvent(string eventName)
		{
			return SendEvent(eventName, null, true);
		}
		/// <summary>Sends an event to this actor, making any attached actor links executes it. Returns true on success.</summary>
		public bool SendEvent(string eventName, object argument)
		{
			return SendEvent(eventName, argument, true);
		}
		/// <summary>Sends an event to this actor, making any attached actor links executes it. Returns true on success.</summary>
		public bool SendEvent(string eventName, int argument)
		{
			return SendEvent(eventName, argument, true);
		}
		/// <summary>Sends an event to this actor, making any attached actor links executes it. Returns true on success.</summary>
		public bool SendEvent(string eventName, float argument)
		{
			return SendEvent(eventName, argument, true);
		}
		/// <summary>Sends an event to this actor with a string name and an argument. If nameCanIncludeArgument is true, the argument can be appended to the eventName (eg, eventName==EventName;2) to send as event argument. Returns true on success.</summary>
		public bool SendEvent(string eventName, object argument, bool nameCanIncludeArgument)
		{
			if(argument == null && nameCanIncludeArgument)
			{
				argument = TryParseArgument(ref eventName);
			}
			int argumentInt = 0;
			float argumentFloat = 0;
			if(argument != null)
			{
				if(argument is int)
				{
					argumentInt = Convert.ToInt32(argument);
					argumentFloat = argumentInt;
				}
				else if(argument is float)
				{
					argumentFloat = Convert.ToSingle(argument);
					argumentInt = Mathf.RoundToInt(argumentFloat);
				}
			}
			return SendEvent(eventName, argumentInt, argumentFloat, argument);
		}
		/// <summary>Sends a fully customized event to this actor. Unless you need some custom argument to be passed just set all variables that aren't needed to their defaults (int: 0, float: 0, object: null, string: null)</summary>
		public bool SendEvent(string eventName, int argumentInt, float argumentFloat, object argumentRaw)
		{
			if(parentScript != null)
			{
				bool result = false;
				try
				{
					result = parentScript.SendActorEvent(this, eventName, argumentInt, argumentFloat, argumentRaw);
				}
				catch(Exception e)
				{
					Debug.LogError("Exception when sending actor event! ActorName: "+name+"  EventName: "+eventName);
					Debug.LogException(e);
				}
				return result;
			}
			return false;
		}
		/// <summary>Advanced: Sends an event to this actor with a int eventIndex and an argument. Returns true on success.</summary>
		public bool SendEvent(int eventIndex, object argument)
		{
			int argumentInt = 0;
			float argumentFloat = 0;
			if(argument != null)
			{
				if(argument is int)
				{
					argumentInt = Convert.ToInt32(argument);
					argumentFloat = argumentInt;
				}
				else if(argument is float)
				{
					argumentFloat = Convert.ToSingle(argument);
					argumentInt = Mathf.RoundToInt(argumentFloat);
				}
			}
			return SendEvent(eventIndex, argumentInt, argumentFloat, argument);
		}
		/// <summary>Advanced: Sends an event to this actor with a int eventIndex and multiple arguments. Returns true on success.</summary>
		public bool SendEvent(int eventIndex, int argumentInt, float argumentFloat, object argumentRaw)
		{
			if(parentScript != null)
			{
				if(eventIndex >= 0 && eventIndex < ScriptActorEvents.SharedExtraCount)
				{
					bool result = false;
					try
					{
						result = parentScript.SendActorEvent(this, eventIndex, argumentInt, argumentFloat, argumentRaw);
					}
					catch(Exception e)
					{
						Debug.LogError("Exception when sending shared actor event! ActorName: "+name+"  EventName: "+ScriptActorEvents.GetName(eventIndex));
						Debug.LogException(e);
					}
					return result;
				}
				else
				{
					Debug.LogError("Exception when sending shared actor event! ActorName: "+name+"  SharedEventIndex: "+eventIndex);
				}
			}
			return false;
		}
		#endregion
		#region SendActorEvent.
		private object TryParseArgument(ref string eventName)
		{
			int delimIndex = eventName.LastIndexOf(';');
			if(delimIndex >= 0)
			{
				string argumentStr = eventName.Substring(delimIndex+1);
				eventName = eventName.Substring(0, delimIndex);
				int argumentInt;
				if(Int32.TryParse(argumentStr, out argumentInt))
				{
					return argumentInt;
				}
				else
				{
					float argumentFloat;
					if(Single.TryParse(argumentStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out argumentFloat))
					{
						return argumentFloat;
					}
					else
					{
						return argumentStr;
					}
				}
			}
			return null;
		}
		/// <summary>Sends an event to all actor links that are attached to this actor.</summary>
		public void SendEventToAllLinks(string eventName)
		{
			SendEventToAllLinks(eventName, null);
		}
		/// <summary>Sends an event with an argument to all actor links that are attached to this actor.</summary>
		public void SendEventToAllLinks(string eventName, object argument)
		{
			if(actorLink != null)
			{
				actorLink.SendEvent(eventName, argument);
			}
			else
			{
				SendEvent(eventName, argument, false);
			}
		}
		/// <summary>Sends an event with multiple arguments to all actor links that are attached to this actor.</summary>
		public void SendEventToAllLinks(string eventName, int argumentInt, float argumentFloat, object argumentRaw)
		{
			if(actorLink != null)
			{
				actorLink.SendEvent(eventName, argumentInt, argumentFloat, argumentRaw);
			}
			else
			{
				SendEvent(eventName, argumentInt, argumentFloat, argumentRaw);
			}
		}
		#endregion
		#endregion
		#region Internal.
		#region Constructors.
		internal ScriptActor(Script script, string name, string path)
		{
			parentScript = script;
			this.name = name;
			this.path = path;
		}
		#endregion
		#region Copy.
		/// <summary>Returns a copy of this actor. Used internally when instantiating a script. Save/Load as this is otherwise identical.</summary>
		internal ScriptActor CreateCopy(Script script)
		{
			ScriptActor newActor = new ScriptActor(script, name, path);
			return newActor;
		}
		#endregion
		#endregion
		public override string ToString()
		{
			return name;
		}
	}

	public static class ScriptActorEvents
	{
		public const string ActorCreated = "OnCreated";
		public const string ActorDestroy = "OnDestroy";
		public const string ActorTriggerEnter = "OnTriggerEnter";
		public const string ActorTriggerExit = "OnTriggerExit";
		public const string ActorTriggerStay = "OnTriggerStay";
		internal static readonly string[] SharedEvents = new string[]
		{
			ActorCreated, ActorDestroy,
			ActorTriggerEnter, ActorTriggerExit, ActorTriggerStay
		};
		internal static readonly List<string> ExtraEvents = new List<string>();
		internal static readonly int ActorCreatedIndex = GetIndex(ActorCreated);
		internal static readonly int ActorDestroyIndex = GetIndex(ActorDestroy);
		internal static readonly int ActorTriggerEnterIndex = GetIndex(ActorTriggerEnter);
		internal static readonly int ActorTriggerExitIndex = GetIndex(ActorTriggerExit);
		internal static readonly int ActorTriggerStayIndex = GetIndex(ActorTriggerStay);
		internal static int SharedExtraCount { get { return SharedEvents.Length + ExtraEvents.Count; } }

		/// <summary>Add an extra event. Must be done before initialization. Must be in the same order for any class that uses this event index. Returns event index.</summary>
		public static int AddExtraEvent(string eventName)
		{
			int eventIndex = SharedEvents.Length + ExtraEvents.Count;
			if(eventIndex >= 64)
			{
				Debug.LogError("Unable to support over 64 built-in events!");
				return -1;
			}
			if(Array.IndexOf(SharedEvents, eventName) >= 0)
			{
				Debug.LogError("Already contains shared event with name: "+eventName);
				return -1;
			}
			if(ExtraEvents.Contains(eventName))
			{
				Debug.LogError("Already contains extra event with name: "+eventName);
				return -1;
			}
			ExtraEvents.Add(eventName);
			return eventIndex;
		}
		/// <summary>Gets the index of an event for the specified name.</summary>
		public static int GetIndex(string eventName)
		{
			int sharedCount = SharedEvents.Length;
			for(int i=0; i<sharedCount; i++)
				if(String.Equals(SharedEvents[i], eventName))
					return i;
			for(int i=0; i<ExtraEvents.Count; i++)
				if(String.Equals(ExtraEvents[i], eventName))
					return (i+sharedCount);
			return -1;
		}
		/// <summary>Gets the name of an event by its index.</summary>
		public static string GetName(int eventIndex)
		{
			if(eventIndex >= 0 && eventIndex < SharedExtraCount)
			{
				if(eventIndex < SharedEvents.Length)
					return SharedEvents[eventIndex];
				return ExtraEvents[eventIndex - SharedEvents.Length];
			}
			return null;
		}
	}
}
