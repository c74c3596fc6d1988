/*
 * Graph action node whose execution completes without reading the Rigidbody input or writing its
 * float output, and which reports a warning on every evaluation.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody SleepVelocity", "Returns the mass-normalized energy threshold, below which objects start going to sleep.", UnityDocsFunction = "Rigidbody-sleepVelocity")]
	internal sealed class RigidbodyGetSleepVelocity : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting sleep velocity from the Rigidbody.
		/// </summary>
		[ScriptPort("sleepVelocity", "The resulting sleep velocity from the Rigidbody.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			SetAsDone();
		}

		/// <summary>
		/// Both branches return true. Warnings from the base class take priority and keep their own
		/// parameter and text. Otherwise the warning carries no parameter name and the fixed
		/// message below.
		/// </summary>
		protected override bool EvaluateWarnings(out string errorParam, out string errorText)
		{
			if (base.EvaluateWarnings(out errorParam, out errorText))
				return true;
				
			errorParam = null;
			errorText = "This is no longer supported in Unity.";
			return true;
		}
	}
}
