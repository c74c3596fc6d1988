/*
 * Two nodes that write an actor's rotation or scale in one execution and finish at once. A null
 * actor or Transform leaves the scene untouched, but the node still calls SetAsDone.
 */
using CytaZa;
using UnityEngine;

#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Set/Set Actor Rotation", "Sets the rotation of an actor.")]
	internal sealed class ActorSetRotScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to set the rotation of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("local", "If the rotation is local (otherwise world rotation).")]
		private InputPort<bool> local = new InputPort<bool>(false);
		/// <summary>
		/// Defaults to Quaternion.identity, so an unset port sets no rotation instead of passing
		/// the all-zero default Quaternion.
		/// </summary>
		[ScriptPort("rotation", "The new rotation of the actor.")]
		private InputPort<Quaternion> newRot = new InputPort<Quaternion>(Quaternion.identity);

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			bool localValue = local.GetValue();

			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					// True writes localRotation relative to the parent; false writes the world
					// rotation.
					if (localValue)
					{
						trans.localRotation = newRot.GetValue();
					}
					else
					{
						trans.rotation = newRot.GetValue();
					}
				}
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Set/Set Actor Scale", "Sets the scale of an actor.")]
	internal sealed class ActorSetScaleScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to set the scale of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("scale", "The new scale of the actor.")]
		private InputPort<Vector3> newScale = new InputPort<Vector3>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					// Only localScale is written. The Transform's world lossyScale is read-only,
					// and this node has no local/world port.
					trans.localScale = newScale.GetValue();
				}
			}

			SetAsDone();
		}
	}
}
