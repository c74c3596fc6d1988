/*
 * Graph action node that reads a Rigidbody from its input port and writes its world-space center
 * of mass to the vector output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody WorldCenterOfMass", "Returns the center of mass of the rigidbody in world space.", UnityDocsFunction = "Rigidbody-worldCenterOfMass")]
	internal sealed class RigidbodyGetWorldCenterOfMass : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting world center of mass from the Rigidbody.
		/// </summary>
		[ScriptPort("worldCenterOfMass", "The resulting world center of mass from the Rigidbody.")]
		private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes Vector3.zero, the world origin, which cannot be
			// told apart from a body whose mass center sits there.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.worldCenterOfMass;

			else
				result.Value = Vector3.zero;

			SetAsDone();
		}
	}
}
