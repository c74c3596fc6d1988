/*
 * Graph action node that reads a Rigidbody from its input port and writes its interpolation mode
 * to the RigidbodyInterpolation output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Interpolation", "Returns the interpolation mode of a Rigidbody.", UnityDocsFunction = "Rigidbody-interpolation")]
	internal sealed class RigidbodyGetInterpolation : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting interpolation mode from the Rigidbody.
		/// </summary>
		[ScriptPort("interpolation", "The resulting interpolation mode from the Rigidbody.")]
		private OutputPort<RigidbodyInterpolation> result = new OutputPort<RigidbodyInterpolation>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes RigidbodyInterpolation.None, so downstream
			// nodes cannot tell a missing body from one that has interpolation turned off.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.interpolation;

			else
				result.Value = RigidbodyInterpolation.None;

			SetAsDone();
		}
	}
}
