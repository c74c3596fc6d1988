/*
 * Graph action node that reads a Rigidbody from its input port and writes its
 * collisionDetectionMode enum value to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody CollisionDetectionMode", "Returns the collision detection mode of a Rigidbody.", UnityDocsFunction = "Rigidbody-collisionDetectionMode")]
	internal sealed class RigidbodyGetCollisionDetectionMode : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting collision detection mode from the Rigidbody.
		/// </summary>
		[ScriptPort("collisionDetectionMode", "The resulting collision detection mode from the Rigidbody.")]
		private OutputPort<CollisionDetectionMode> result = new OutputPort<CollisionDetectionMode>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes CollisionDetectionMode.Discrete, Unity's
			// default mode, so downstream nodes cannot tell a missing body from a body left in
			// discrete mode.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.collisionDetectionMode;

			else
				result.Value = CollisionDetectionMode.Discrete;

			SetAsDone();
		}
	}
}
