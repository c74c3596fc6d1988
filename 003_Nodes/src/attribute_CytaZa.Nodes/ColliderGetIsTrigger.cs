/*
 * Reports whether a Collider is a trigger, gives false when no collider arrives, and calls
 * SetAsDone on both paths.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Get/Get Collider IsTrigger", "Returns if the collider is a trigger.", UnityDocsFunction = "Collider-isTrigger")]
	sealed class ColliderGetIsTrigger : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("isTrigger", "If the collider is a trigger.")]
		OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if( _collider != null)
			{
				result.Value = _collider.isTrigger;
			}
			else
			{
				// A missing collider therefore looks the same as a solid, non-trigger collider.
				result.Value = false;
			}

			SetAsDone();
		}
	}




}
