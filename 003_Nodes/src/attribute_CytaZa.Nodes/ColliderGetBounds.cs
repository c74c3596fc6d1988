/*
 * Reads a Collider's world-space bounds into the bounds output, substitutes a default Bounds when
 * the collider input is null, then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Get/Get Collider Bounds", "Returns the bounds from a Collider.", UnityDocsFunction = "Collider-bounds")]
	sealed class ColliderGetBounds : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("bounds", "The resulting bounds from the Collider.")]
		OutputPort<Bounds> result = new OutputPort<Bounds>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if( _collider != null)
			{
				result.Value = _collider.bounds;
			}
			else
			{
				// new Bounds() has a zero center and zero extents.
				result.Value = new Bounds();
			}

			SetAsDone();
		}
	}




}
