/*
 * Six graph nodes that each read one property of an actor and finish in the same execution,
 * calling SetAsDone once the output port is written. Each node reads its input ports and checks
 * the actor for null. The position, rotation and scale nodes also check the actor's Transform.
 * Each node then writes either the property or a fallback: Vector3.zero for position,
 * Quaternion.identity for rotation, Vector3.one for scale, and null for the reference outputs.
 * Every branch writes the output, so downstream nodes never see a value left over from an earlier
 * run.
 */
using CytaZa;
using UnityEngine;

#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Position", "Returns the position of an actor.")]
	internal sealed class ActorPositionScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the position of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		/// <summary>
		/// When true, the parent-relative localPosition is written; otherwise the world-space
		/// position is written. Defaults to false.
		/// </summary>
		[ScriptPort("local", "If the position is local (otherwise world position).")]
		private InputPort<bool> local = new InputPort<bool>(false);
		[ScriptPort("position", "The position of the actor.")]
		private OutputPort<Vector3> resultPosition = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			bool localValue = local.GetValue();

			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					if (localValue)
					{
						resultPosition.Value = trans.localPosition;
					}
					else
					{
						resultPosition.Value = trans.position;
					}
				}
				else
				{
					// Zero is the position fallback both when the actor has no Transform and when
					// there is no actor.
					resultPosition.Value = Vector3.zero;
				}
			}
			else
			{
				resultPosition.Value = Vector3.zero;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Rotation", "Returns the rotation of an actor.")]
	internal sealed class ActorRotationScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the rotation of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("local", "If the rotation is local (otherwise world rotation).")]
		private InputPort<bool> local = new InputPort<bool>(false);
		[ScriptPort("rotation", "The rotation of the actor.")]
		private OutputPort<Quaternion> resultRotation = new OutputPort<Quaternion>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			bool localValue = local.GetValue();

			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					if (localValue)
					{
						resultRotation.Value = trans.localRotation;
					}
					else
					{
						resultRotation.Value = trans.rotation;
					}
				}
				else
				{
					// Identity, meaning no rotation, is the fallback when the actor has no
					// Transform.
					resultRotation.Value = Quaternion.identity;
				}
			}
			else
			{
				resultRotation.Value = Quaternion.identity;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Scale", "Returns the scale of an actor.")]
	internal sealed class ActorScaleScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the scale of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		/// <summary>
		/// This port is keyed "local" but feeds lossy. True writes lossyScale, the approximate
		/// world-space scale, and false writes the parent-relative localScale.
		/// </summary>
		[ScriptPort("local", "If the scale is lossy (otherwise local scale).")]
		private InputPort<bool> lossy = new InputPort<bool>(false);
		[ScriptPort("scale", "The scale of the actor.")]
		private OutputPort<Vector3> resultScale = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();
			bool lossyValue = lossy.GetValue();

			if (actorValue != null)
			{
				Transform trans = actorValue.Transform;

				if (trans != null)
				{
					if (lossyValue)
					{
						resultScale.Value = trans.lossyScale;
					}
					else
					{
						resultScale.Value = trans.localScale;
					}
				}
				else
				{
					// The fallback is Vector3.one, the identity scale, rather than zero.
					resultScale.Value = Vector3.one;
				}
			}
			else
			{
				resultScale.Value = Vector3.one;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Transform", "Returns the transform of an actor.")]
	internal sealed class ActorTransformScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the transform from.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("transform", "The transform of the actor.")]
		private OutputPort<Transform> result = new OutputPort<Transform>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				// The actor's Transform is passed through unchecked, so a null Transform reaches
				// the output as null.
				result.Value = actorValue.Transform;
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor GameObject", "Returns the game object of an actor.")]
	internal sealed class ActorGameObjectScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the transform from.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("gameObject", "The game object of the actor.")]
		private OutputPort<GameObject> result = new OutputPort<GameObject>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				// The GameObject is passed through as the actor returns it, including null.
				result.Value = actorValue.GameObject;
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Get/Get Actor Animator", "Returns the animator of an actor.")]
	internal sealed class ActorAnimatorScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the animator from.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("animator", "The animator of the actor.")]
		private OutputPort<Animator> result = new OutputPort<Animator>();

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				// Uses the actor's GetComponentInChildren rather than a direct lookup, and writes
				// whatever it returns.
				result.Value = actorValue.GetComponentInChildren<Animator>();
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}
}
