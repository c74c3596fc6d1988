/*
 * Nodes that find an actor from a Transform, and nodes that turn or move actors over several
 * frames. The rotate and navigate nodes capture their inputs in OnExecuted and can leave the node
 * running. Each later Update call, given the time step dt, advances the motion and calls SetAsDone
 * when the target is reached or a needed reference is null. The look-at node hands the work to a
 * ScriptActorLookAt component on the actor and finishes at once. The transform lookup resolves an
 * actor through ScriptActorLink, like its GameObject counterpart.
 */
using CytaZa;
using UnityEngine;
using UnityEngine.AI;
#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Actors/Transform Get Actor", "Returns an actor from a specified transform.", AllowInFunctions = false)]
	internal sealed class TransformGetActorScriptAction : ScriptAction
	{
		[ScriptPort("transform", "The transform to find the actor on.")]
		private InputPort<Transform> transform = new InputPort<Transform>();
		[ScriptPort("actor", "The found actor.")]
		private OutputPort<ScriptActor> actor = new OutputPort<ScriptActor>();
		[ScriptPort("isFound", "If the actor was found.")]
		private OutputPort<bool> isFound = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			Transform trans = transform.GetValue();

			if (trans != null)
			{
				// Looks for ScriptActorLink only on this transform's own object. A null transform,
				// a missing link, or no actor in Library.Script give a null actor and isFound set
				// to false.
				ScriptActorLink actorLink = trans.GetComponent<ScriptActorLink>();

				if (actorLink != null)
				{
					ScriptActor foundActor = actorLink.FindActorInScript(Library.Script);

					actor.Value = foundActor;
					isFound.Value = foundActor != null;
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

	[ScriptNode("Actions/CytaZa/Actors/Actor Rotate Towards Actor", "Makes the actor rotate towards another actor.")]
	internal sealed class ActorRotateTowardsActorScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the position of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("otherActor", "The other actor to rotate towards.")]
		private InputPort<ScriptActor> otherActor = new InputPort<ScriptActor>();
		[AllowOnlyPositive]
		[ScriptPort("time", "The time for rotation.")]
		private InputPort<float> time = new InputPort<float>(1.0f);
		[ScriptPort("onlyXZ", "If the actor simply rotates in 2D XZ space.")]
		private InputPort<bool> onlyXZ = new InputPort<bool>(false);

		/// <summary>
		/// State shared between OnExecuted and Update for one run: the two transforms, elapsed
		/// time, duration, whether Y is flattened, and the rotation at the start.
		/// </summary>
		private Transform rotateTransform;
		private Transform otherTransform;
		private float timer;
		private float rotateTime;
		private bool ignoreY;
		private Quaternion startRotation = Quaternion.identity;

		/// <summary>
		/// Resets the timer and caches inputs. When both actors exist the node is left running for
		/// Update to finish; otherwise it ends here.
		/// </summary>
		protected override void OnExecuted()
		{
			ScriptActor rActor = actor.GetValue();
			ScriptActor oActor = otherActor.GetValue();

			timer = 0.0f;
			rotateTime = time.GetValue();
			ignoreY = onlyXZ.GetValue();

			if (rActor != null && oActor != null)
			{
				rotateTransform = rActor.Transform;
				otherTransform = oActor.Transform;

				if (rotateTransform != null)
				{
					// The start rotation is fixed for the whole run, while the target direction is
					// recomputed on each Update, so a moving other actor is tracked.
					startRotation = rotateTransform.rotation;
				}
			}
			else
			{
				SetAsDone();
			}
		}

		public override void Update(float dt)
		{
			if (rotateTransform != null && otherTransform != null)
			{
				// Direction to the other actor's current position. With onlyXZ the Y component is
				// dropped, so the turn stays about the vertical axis.
				Vector3 rotateToPoint = otherTransform.position - rotateTransform.position;

				if (ignoreY)
					rotateToPoint.y = 0.0f;

				// If the two positions coincide, or differ only in Y under onlyXZ, this becomes
				// the zero vector. The sqrMagnitude checks below then skip LookRotation and leave
				// the rotation as it is.
				rotateToPoint.Normalize();

				timer += dt;

				if (timer < rotateTime)
				{
					if (rotateToPoint.sqrMagnitude > 0.0f)
					{
						Quaternion desiredRotation = Quaternion.LookRotation(rotateToPoint);

						// Progress fraction: with a time of 2 and 0.5 s elapsed, t is 0.25, a
						// quarter of the way from startRotation to the current target.
						float t = timer / rotateTime;

						rotateTransform.rotation = Quaternion.Lerp(startRotation, desiredRotation, t);
					}
				}
				else
				{
					// Once the time is used up, the rotation snaps exactly onto the target and the
					// node finishes. With a time of 0 this happens on the first Update.
					if (rotateToPoint.sqrMagnitude > 0.0f)
					{
						Quaternion desiredRotation = Quaternion.LookRotation(rotateToPoint);

						rotateTransform.rotation = desiredRotation;
					}

					SetAsDone();
				}
			}
			else
			{
				// If either transform is null, the node ends without rotating.
				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Actor Rotate Towards Point", "Makes the actor rotate towards a 3D position.")]
	internal sealed class ActorRotateTowardsPointScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the position of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("position", "The position to rotate towards.")]
		private InputPort<Vector3> point = new InputPort<Vector3>();
		[AllowOnlyPositive]
		[ScriptPort("time", "The time for rotation.")]
		private InputPort<float> time = new InputPort<float>(1.0f);
		[ScriptPort("onlyXZ", "If the actor simply rotates in 2D XZ space.")]
		private InputPort<bool> onlyXZ = new InputPort<bool>(false);

		private Transform rotateTransform;
		private float timer;
		private float rotateTime;
		private bool ignoreY;

		private Quaternion startRotation = Quaternion.identity;
		private Vector3 rotateToPosition = Vector3.zero;

		/// <summary>
		/// Same scheme as the actor version, but towards a fixed world point captured here. This
		/// method never finishes the node, so Update decides when it ends.
		/// </summary>
		protected override void OnExecuted()
		{
			ScriptActor scriptActor = actor.GetValue();

			rotateToPosition = point.GetValue();
			timer = 0.0f;
			rotateTime = time.GetValue();
			ignoreY = onlyXZ.GetValue();

			if (scriptActor != null)
			{
				rotateTransform = scriptActor.Transform;

				if (rotateTransform != null)
				{
					startRotation = rotateTransform.rotation;
				}
			}
		}

		public override void Update(float dt)
		{
			if (rotateTransform != null)
			{
				// The point is fixed, but the direction still changes each frame if the actor
				// itself moves.
				Vector3 rotateToPoint = rotateToPosition - rotateTransform.position;

				if (ignoreY)
					rotateToPoint.y = 0.0f;

				rotateToPoint.Normalize();

				timer += dt;

				if (timer < rotateTime)
				{
					if (rotateToPoint.sqrMagnitude > 0.0f)
					{
						Quaternion desiredRotation = Quaternion.LookRotation(rotateToPoint);

						float t = timer / rotateTime;

						rotateTransform.rotation = Quaternion.Lerp(startRotation, desiredRotation, t);
					}
				}
				else
				{
					if (rotateToPoint.sqrMagnitude > 0.0f)
					{
						Quaternion desiredRotation = Quaternion.LookRotation(rotateToPoint);

						rotateTransform.rotation = desiredRotation;
					}

					SetAsDone();
				}
			}
			else
			{
				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Actor Look At", "Makes the actor look at a specified transform.")]
	internal sealed class ActorLookAtScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor that will look at the transform.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		/// <summary>
		/// AllowNull lets the target be left empty, and the value is passed to SetTarget as is.
		/// </summary>
		[AllowNull]
		[ScriptPort("lookAt", "The transform to look at.")]
		private InputPort<Transform> lookAt = new InputPort<Transform>();
		[ScriptPort("rotationTime", "The time for rotation. How long it takes to rotate to desired rotation.")]
		private InputPort<float> rotationTime = new InputPort<float>(0.2f);
		[ScriptPort("onlyXZ", "If the actor simply rotates in 2D XZ space.")]
		private InputPort<bool> onlyXZ = new InputPort<bool>(false);

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				// Adds ScriptActorLookAt on first use and reuses it afterwards, so repeated runs
				// retarget one component instead of stacking several.
				ScriptActorLookAt actorLookAt = actorValue.GetOrAddComponent<ScriptActorLookAt>();

				actorLookAt.RotationTime = rotationTime.GetValue();
				// The onlyXZ input feeds the component's RotateXY property.
				actorLookAt.RotateXY = onlyXZ.GetValue();
				actorLookAt.SetTarget(lookAt.GetValue());
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/CytaZa/Actors/Actor Navigate", "Makes the actor navigate to a new position.")]
	internal sealed class ActorNavigateScriptAction : ScriptAction
	{
		[ScriptPort("actor", "The actor to get the position of.")]
		private InputPort<ScriptActor> actor = new InputPort<ScriptActor>();
		[ScriptPort("position", "The position to move to.")]
		private InputPort<Vector3> navPosition = new InputPort<Vector3>();

		/// <summary>
		/// The agent found in OnExecuted and polled by Update to detect arrival. When it is null,
		/// the next Update ends the node.
		/// </summary>
		private NavMeshAgent navAgent;

		protected override void OnExecuted()
		{
			ScriptActor actorValue = actor.GetValue();

			if (actorValue != null)
			{
				navAgent = actorValue.GetComponentInChildren<NavMeshAgent>();

				if (navAgent != null)
				{
					// Hands control of the transform to the agent for the trip. These flags are
					// cleared again on failure or on arrival.
					navAgent.updatePosition = true;
					navAgent.updateRotation = true;
					navAgent.updateUpAxis = true;

					// Warping to the agent's own current position resyncs its simulated position
					// with the transform, which may have moved while updates were off.
					navAgent.Warp(navAgent.transform.position);

					Vector3 pos = navPosition.GetValue();

					// When SetDestination returns false, the agent gives control back and the node
					// ends with a warning.
					if (!navAgent.SetDestination(pos))
					{
						LogWarning("Actor [" + actorValue.Name + "] failed to navigate to the specified position.");

						navAgent.updatePosition = false;
						navAgent.updateRotation = false;
						navAgent.updateUpAxis = false;

						SetAsDone();
						return;
					}

					// On success the agent is unstopped, and the node keeps running until Update
					// sees it arrive.
					navAgent.isStopped = false;
					return;
				}

				LogWarning("Unable to find NavMeshAgent on actor [" + actorValue.Name + "].");
			}

			SetAsDone();
		}

		public override void Update(float dt)
		{
			if (navAgent != null)
			{
				// The agent counts as arrived once no path is being computed and the remaining
				// distance is within stoppingDistance plus a small margin. For example, a
				// stoppingDistance of 0.5 accepts up to 0.501.
				if (!navAgent.pathPending && GetNavAgentRemainingDistance(navAgent) <= navAgent.stoppingDistance + 0.001f)
				{
					// The agent must also have no path or zero velocity, so it has come to rest
					// before control is released and the path is cleared.
					if (!navAgent.hasPath || navAgent.velocity.sqrMagnitude == 0.0f)
					{
						navAgent.updatePosition = false;
						navAgent.updateRotation = false;
						navAgent.updateUpAxis = false;

						navAgent.ResetPath();

						SetAsDone();
					}
				}
			}
			else
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// For example, an agent at (0,0,0) with destination (3,0,4) that still reports infinity is
		/// given the straight-line estimate of 5.
		/// </summary>
		private static float GetNavAgentRemainingDistance(NavMeshAgent navAgent)
		{
			float remainingDistance = navAgent.remainingDistance;

			// If it's already zero, don't bother doing the math.
			if (Mathf.Approximately(remainingDistance, 0.0f))
				return 0.0f;

			// Once you get the flag set that determines whether the path distance is finalized,
			// you may receive *intermediate* path distance values between value returned one frame at which
			// |pathPending| sets true to the next frame in which you receive |pathPending|
			// set to false. Ignore the |remainingDistance| value for computation of the
			// final |remainingDistance| value.
			// See https://forum.unity.com/threads/navmeshagent-remainingdistance-is-a-moving-target-and-not-updated-consistently-with-pendingpath.522474/
			if (float.IsPositiveInfinity(remainingDistance))
			{
				// If the path is still being computed, there is no guarantee that |remainingDistance| ever gets updated
				// to a value other than infinity. If it's still infinity, then just estimate based on distance between
				// agent and destination.
				remainingDistance = (navAgent.transform.position - navAgent.destination).magnitude;
			}

			return remainingDistance;
		}
	}
}
