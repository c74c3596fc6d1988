/*
 * Ties this GameObject to script actors by name. On Start it registers actorName with Script and
 * keeps the returned list of ScriptActor, and ActorConnect and ActorDisconnect can also add or
 * remove actors in that list. Unity trigger callbacks and the SendEvent overloads pass each event
 * to every actor in the list in order. OnDestroy unregisters the name and clears and drops the
 * list, and while the list is null every SendEvent returns false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CytaZa
{
	[AddComponentMenu("CytaZa/Actor Link")]
	public class ScriptActorLink : MonoBehaviour, IActorLink
	{
		public string ActorName { get { return actorName; } }
		public GameObject ActorObject { get { return gameObject; } }
		public int RegisteredActorCount { get { return actors != null ? actors.Count : 0; } }
		/// <summary>
		/// Gives null when no list exists, while RegisteredActorCount reports 0 in that case.
		/// </summary>
		public IEnumerable<ScriptActor> RegisteredActors { get { return actors; } }

		[Tooltip("The name of the actor. Make sure you have the exact same name defined in the script.")]
		[SerializeField] string actorName = string.Empty;

		private void Start()
		{
			// Start replaces any list that ActorConnect built before it, either with the list
			// Script.RegisterActor returns or with null when the name is empty.
			if (!string.IsNullOrEmpty(actorName))
			{
				actors = Script.RegisterActor(actorName, this);
			}
			else
			{
				actors = null;
			}
		}

		private void OnDestroy()
		{
			// Unregister in Script
			if (!string.IsNullOrEmpty(actorName))
			{
				Script.UnregisterActor(actorName, this);
			}

			if (actors != null)
			{
				actors.Clear();
				actors = null;
			}
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.DrawIcon(transform.position, "cytaza_actor");
		}

		private void OnTriggerEnter(Collider collider)
		{
			// Trigger callbacks use the index-based SendEvent with the collider as the argument,
			// so they reach actors only if the index is below ScriptActorEvents.SharedExtraCount.
			SendEvent(ScriptActorEvents.ActorTriggerEnterIndex, collider);
		}
    
		private void OnTriggerExit(Collider collider)
		{
			SendEvent(ScriptActorEvents.ActorTriggerExitIndex, collider);
		}
    
		private void OnTriggerStay(Collider collider)
		{
			SendEvent(ScriptActorEvents.ActorTriggerStayIndex, collider);
		}

		public void ActorConnect(ScriptActor actor)
		{
			// The list is created lazily here, so actors can be connected even when the name is
			// empty.
			if (actors == null) actors = new List<ScriptActor>();
			// The Contains check keeps each actor in the list once, so it is not sent the same
			// event twice.
			if (!actors.Contains(actor))
			{
				actors.Add(actor);
			}
		}

		public void ActorDisconnect(ScriptActor actor)
		{
			if (actors != null)
			{
				actors.Remove(actor);
			}
		}

		internal void SetActorName(string name)
		{
			actorName = name;
		}

		public ScriptActor FindActorInScript(Script script)
		{
			if (actors != null && script != null)
			{
				for (int i = 0; i < actors.Count; i++)
				{
					// Returns the first actor whose Script matches, or null if there is no list,
					// the script is null, or nothing matches.
					if (actors[i].Script == script)
					{
						return actors[i];
					}
				}
			}
			return null;
		}

		public void SendEvent(string eventName)				{ SendEvent(eventName, null, true); }
		/// <summary>
		/// These overloads always pass true for nameCanIncludeArgument, and int and float arguments
		/// are boxed into object.
		/// </summary>
		public bool SendEvent(string eventName, object argument)	{ return SendEvent(eventName, argument, true); }
		public bool SendEvent(string eventName, int argument)	{ return SendEvent(eventName, argument, true); }
		public bool SendEvent(string eventName, float argument)	{ return SendEvent(eventName, argument, true); }
    
		public bool SendEvent(string eventName, object argument, bool nameCanIncludeArgument)
		{
			if (actors != null)
			{
				for (int i = 0; i < actors.Count; i++)
				{
					actors[i].SendEvent(eventName, argument, nameCanIncludeArgument);
				}
				// Reports true whenever a list exists, even an empty one, so true does not mean
				// any actor received the event.
				return true;
			}
			return false;
		}

		public bool SendEvent(string eventName, int argumentInt, float argumentFloat, object argumentRaw)
		{
			if (actors != null)
			{
				for (int i = 0; i < actors.Count; i++)
				{
					actors[i].SendEvent(eventName, argumentInt, argumentFloat, argumentRaw);
				}
				return true;
			}
			return false;
		}

		// A shared, index-based (non-string) version of SendEvent.
		// This is currently used by the ScriptActorEvents versions.
		public bool SendEvent(int eventIndex, object argument)
		{
			if (actors != null)
			{
				// Indexes outside 0 to SharedExtraCount minus one are dropped and give false, even
				// when actors exist.
				if (eventIndex >= 0 && eventIndex < ScriptActorEvents.SharedExtraCount)
				{
					for (int i = 0; i < actors.Count; i++)
					{
						actors[i].SendEvent(eventIndex, argument);
					}
					return true;
				}
			}
			return false;
		}

		public bool SendEvent(int eventIndex, int argumentInt, float argumentFloat, object argumentRaw)
		{
			if (actors != null)
			{
				if (eventIndex >= 0 && eventIndex < ScriptActorEvents.SharedExtraCount)
				{
					for (int i = 0; i < actors.Count; i++)
					{
						actors[i].SendEvent(eventIndex, argumentInt, argumentFloat, argumentRaw);
					}
					return true;
				}
			}
			return false;
		}

		List<ScriptActor> actors = null;
	}
}
