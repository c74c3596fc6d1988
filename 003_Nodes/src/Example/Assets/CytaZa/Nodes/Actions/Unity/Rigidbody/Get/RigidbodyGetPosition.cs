/*
 * Graph action node that reads a Rigidbody from its input port and writes its position vector to
 * the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Position", "Returns the position of a Rigidbody.", UnityDocsFunction = "Rigidbody-position")]
	internal sealed class RigidbodyGetPosition : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting position from the Rigidbody.
		/// </summary>
		[ScriptPort("position", "The resulting position from the Rigidbody.")]
		private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes Vector3.zero, the world origin, which cannot be
			// told apart from a body actually placed there.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.position;

			else
				result.Value = Vector3.zero;

			SetAsDone();
		}
	}
}
