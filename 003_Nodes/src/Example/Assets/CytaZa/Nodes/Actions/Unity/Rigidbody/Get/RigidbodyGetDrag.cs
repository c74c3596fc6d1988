/*
 * Graph action node that reads a Rigidbody from its input port and writes its drag value to the
 * float output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Drag", "Returns the drag of a Rigidbody.", UnityDocsFunction = "Rigidbody-drag")]
	internal sealed class RigidbodyGetDrag : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting drag from the Rigidbody.
		/// </summary>
		[ScriptPort("drag", "The resulting drag from the Rigidbody.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes 0, the same value as a body with no linear
			// drag.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.drag;

			else
				result.Value = 0;

			SetAsDone();
		}
	}
}
