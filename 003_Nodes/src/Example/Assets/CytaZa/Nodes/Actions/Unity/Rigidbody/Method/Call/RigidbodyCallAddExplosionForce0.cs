/*
 * Graph action node that collects explosion parameters from five input ports and applies
 * AddExplosionForce to a Rigidbody, then calls SetAsDone. The force defaults to 10, the position
 * to the world origin, the radius to 5, the upwards modifier to 0, and the mode to
 * ForceMode.Force.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Rigidbody Add Explosion Force", "Applies a force to a rigidbody that simulates explosion effects.", UnityDocsFunction = "Rigidbody.AddExplosionForce")]
	internal sealed class RigidbodyCallAddExplosionForce0 : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The explosion force.
		/// </summary>
		[ScriptPort("explosionForce", "The explosion force.")]
		private InputPort<float> explosionForce = new InputPort<float>(10f);

		/// <summary>
		/// The explosion position.
		/// </summary>
		[ScriptPort("explosionPosition", "The explosion position.")]
		private InputPort<Vector3> explosionPosition = new InputPort<Vector3>(Vector3.zero);

		/// <summary>
		/// The explosion radius.
		/// </summary>
		[ScriptPort("explosionRadius", "The explosion radius.")]
		private InputPort<float> explosionRadius = new InputPort<float>(5f);

		/// <summary>
		/// The upwards modifier.
		/// </summary>
		[ScriptPort("upwardsModifier", "The upwards modifier.")]
		private InputPort<float> upwardsModifier = new InputPort<float>(0f);

		/// <summary>
		/// The force mode.
		/// </summary>
		[ScriptPort("mode", "The force mode.")]
		private InputPort<ForceMode> mode = new InputPort<ForceMode>(ForceMode.Force);

		protected override void OnExecuted()
		{
			// All six ports are read before the null check, so their values are fetched even when
			// no body is there to push.
			Rigidbody rigidbodyVal = rigidbody.GetValue();
			float explosionForceVal = explosionForce.GetValue();
			Vector3 explosionPositionVal = explosionPosition.GetValue();
			float explosionRadiusVal = explosionRadius.GetValue();
			float upwardsModifierVal = upwardsModifier.GetValue();
			ForceMode modeVal = mode.GetValue();

			// With the defaults, a body inside radius 5 of the origin gets an explosion force of
			// 10 with no extra lift. A null or destroyed Rigidbody skips the call, and SetAsDone
			// still runs.
			if(rigidbodyVal != null)
				rigidbodyVal.AddExplosionForce(explosionForceVal, explosionPositionVal, explosionRadiusVal, upwardsModifierVal, modeVal);

			SetAsDone();
		}
	}
}
