/*
 * Sets whether a Collider acts as a trigger from the boolean input when a collider is present, and
 * calls SetAsDone either way.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/Collider/Set/Set Collider IsTrigger", "Sets the is trigger on a Collider.", UnityDocsFunction = "Collider-isTrigger")]
	sealed class ColliderSetIsTrigger : ScriptAction
	{
		[ScriptPort("isTrigger", "The is trigger value to set for the Collider.")]
		InputPort<bool> isTrigger = new InputPort<bool>();

		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if (_collider != null)
			{
				// The isTrigger port is read only on this path.
				_collider.isTrigger = isTrigger.GetValue();
				
			}

			SetAsDone();
		}
	}







}
