/*
 * Nodes that write an actor's position, fetch components from an actor by a type chosen on the
 * node, and resolve the actor linked to a GameObject. Each does its work in OnExecuted and calls
 * SetAsDone in the same call, whether or not its inputs were usable. The two component getters use
 * OnModified to retype their DynamicOutputPort from the componentType input. This keeps the port's
 * type matched to the value OnExecuted later writes: a single component in one node, an array of
 * them in the other.
 */
using System;
using CytaZa;
using UnityEngine;

#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Set/Set Actor Position", "Sets the position of an actor.")]
	internal sealed class ActorSetPosScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to set the position of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("local", "If the position is local (otherwise world position).")]
		private InputPort<bool> local = new InputPort<bool>(false);
		[ScriptPort("position", "The new position of the actor.")]
		private InputPort<Vector3> newPos = new InputPort<Vector3>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			bool localValue = local.GetValue();

			// A null actor or Transform leaves the scene untouched, but the node still finishes.
			// newPos is only read when there is a Transform to write.
			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					// True writes localPosition relative to the parent; false writes the world
					// position.
					if (localValue)
					{
						trans.localPosition = newPos.GetValue();
					}
					else
					{
						trans.position = newPos.GetValue();
					}
				}
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Component", "Returns a component by type on a specific actor.")]
	internal class ActorGetComponentScriptAction : ScriptAction
	{
		/// <summary>
		/// Selects which lookup OnExecuted uses: the actor's GetComponent for CurrentOnly, or its
		/// GetComponentInChildren for CurrentOrChild.
		/// </summary>
		public enum Options
		{
			CurrentOnly,
			CurrentOrChild
		}

		[ScriptPort("actor", "The actor.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		/// <summary>
		/// TypeFilter limits this port to Component subclasses and excludes array types, because
		/// OnModified and OnExecuted use the value directly as the component type.
		/// </summary>
		[TypeFilter(SubclassType = typeof(Component), AllowArrayTypes = false)]
		[ScriptPort("componentType", "The type of the component to find.")]
		private InputPort<Type> componentType = new InputPort<Type>();
		[ScriptPort("options", "The options of component gathering.")]
		private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);
		[ScriptPort("component", "The found component.")]
		private DynamicOutputPort component = new DynamicOutputPort();

		/// <summary>
		/// Bindings are switched off for componentType, whose value OnModified reads to set the
		/// output type.
		/// </summary>
		public ActorGetComponentScriptAction()
		{
			componentType.AllowBindings = false;
		}

		/// <summary>
		/// Retypes the output to the chosen type, falling back to Component when none is set so the
		/// port always has a type. For example, choosing Rigidbody makes the port a Rigidbody
		/// output.
		/// </summary>
		protected override void OnModified()
		{
			Type type = componentType.GetValue();

			if (type == null)
				type = typeof(Component);

			component.ChangeType(type);
		}

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			Options opValue = options.GetValue();
			Type type = componentType.GetValue();

			// Without a type there is nothing to search for, so the output is null, just as it is
			// for a null actor.
			if (actorValue != null && type != null)
			{
				if (opValue == Options.CurrentOnly)
				{
					component.Value = actorValue.GetComponent(type);
				}
				else if (opValue == Options.CurrentOrChild)
				{
					component.Value = actorValue.GetComponentInChildren(type);
				}
				else
				{
					component.Value = null;
				}
			}
			else
			{
				component.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Components", "Returns components by type on a specific actor.")]
	internal class ActorGetComponentsScriptAction : ScriptAction
	{
		public enum Options
		{
			CurrentOnly,
			CurrentOrChild
		}

		[ScriptPort("actor", "The actor.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[TypeFilter(SubclassType = typeof(Component), AllowArrayTypes = false)]
		[ScriptPort("componentType", "The type of the components to find.")]
		private InputPort<Type> componentType = new InputPort<Type>();
		[ScriptPort("options", "The options of component gathering.")]
		private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);
		[ScriptPort("components", "The found components.")]
		private DynamicOutputPort components = new DynamicOutputPort();

		public ActorGetComponentsScriptAction()
		{
			componentType.AllowBindings = false;
		}

		/// <summary>
		/// Works like the single-component getter but wraps the type with MakeArrayType. Rigidbody
		/// becomes Rigidbody[], and an unset type becomes Component[], giving the port the array
		/// shape of the value OnExecuted writes.
		/// </summary>
		protected override void OnModified()
		{
			Type type = componentType.GetValue();

			if (type == null)
				type = typeof(Component);

			Type arrType = type.MakeArrayType();

			components.ChangeType(arrType);
		}

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			Options opValue = options.GetValue();
			Type type = componentType.GetValue();

			if (actorValue != null && type != null)
			{
				if (opValue == Options.CurrentOnly)
				{
					components.Value = actorValue.GetComponents(type);
				}
				else if (opValue == Options.CurrentOrChild)
				{
					components.Value = actorValue.GetComponentsInChildren(type);
				}
				else
				{
					components.Value = null;
				}
			}
			else
			{
				components.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get GameObject Actor", "Returns an actor from a specified game object.", AllowInFunctions = false)]
	internal sealed class GameObjectGetActorScriptAction : ScriptAction
	{
		[ScriptPort("gameObject", "The game object to find the actor on.")]
		private InputPort<GameObject> gameObject = new InputPort<GameObject>();
		[ScriptPort("actor", "The found actor.")]
		private OutputPort<ScriptActor> actor = new OutputPort<ScriptActor>();
		[ScriptPort("isFound", "If the actor was found.")]
		private OutputPort<bool> isFound = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			GameObject gObj = gameObject.GetValue();

			// A null game object, a missing ScriptActorLink, or a link that yields no actor each
			// give a null actor and isFound set to false.
			if (gObj != null)
			{
				ScriptActorLink actorLink = gObj.GetComponent<ScriptActorLink>();

				if (actorLink != null)
				{
					// The link is asked for its actor in Library.Script, and isFound mirrors
					// whether that lookup returned one.
					ScriptActor foundActor = actorLink.FindActorInScript(Library.Script);

					actor.Value = foundActor;
					isFound.Value = (foundActor != null);
				}
				else
				{
					actor.Value = null;
					isFound.Value = false;
				}
			}
			else
			{
				actor.Value = null;
				isFound.Value = false;
			}

			SetAsDone();
		}
	}
}
