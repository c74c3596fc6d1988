/*
 * Graph action node that reads a Rigidbody from its input port and writes its solverIterations
 * value to the integer output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody SolverIterationCount", "Returns the solver iteration count from a Rigidbody.", UnityDocsFunction = "Rigidbody-solverIterationCount")]
	internal sealed class RigidbodyGetSolverIterationCount : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting solver iteration count from the Rigidbody.
		/// </summary>
		[ScriptPort("solverIterationCount", "The resulting solver iteration count from the Rigidbody.")]
		private OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// The port is named solverIterationCount but takes the solverIterations property; a
			// null or destroyed Rigidbody writes 0 iterations.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.solverIterations;

			else
				result.Value = 0;

			SetAsDone();
		}
	}
}
