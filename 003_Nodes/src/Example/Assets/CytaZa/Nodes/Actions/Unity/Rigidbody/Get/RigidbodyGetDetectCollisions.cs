/*
 * Graph action node that reads a Rigidbody from its input port and writes its detectCollisions
 * flag to the boolean output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody DetectCollisions", "Returns if collisions are detected of a rigidbody.", UnityDocsFunction = "Rigidbody-detectCollisions")]
	internal sealed class RigidbodyGetDetectCollisions : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// If collisions are detected.
		/// </summary>
		[ScriptPort("detectCollisions", "If collisions are detected.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes false, the same value as a body that has
			// collision detection turned off.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.detectCollisions;

			else
				result.Value = false;

			SetAsDone();
		}
	}
}
