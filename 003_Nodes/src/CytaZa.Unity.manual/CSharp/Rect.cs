/*
 * Exposes two read-only Rect queries as nodes: each copies the input Rect, reads one property,
 * writes it to result and calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/Rect/Get/Get Rect Center", "Gets the center from a Rect.", UnityDocsFunction = "Rect-center")]
	sealed class RectGetCenter : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// center is (x + width / 2, y + height / 2), so Rect(10, 20, 100, 50) gives (60, 45).
			result.Value = rect.center;
			SetAsDone();
		}

		[ScriptPort("rect", "The Rect.")]
		 readonly InputPort<Rect> rect = new InputPort<Rect>();
		[ScriptPort("center", "The resulting center from the Rect.")]
		readonly OutputPort<Vector2> result = new OutputPort<Vector2>();
	}

	[ScriptNode("Actions/Unity/Utility/Rect/Get/Get Rect Height", "Gets the height from a Rect.", UnityDocsFunction = "Rect-height")]
	sealed class RectGetHeight : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// height is returned as stored, so it is negative if the rect was built with a
			// negative height.
			result.Value = rect.height;
			SetAsDone();
		}

		[ScriptPort("rect", "The Rect.")]
		 readonly InputPort<Rect> rect = new InputPort<Rect>();
		[ScriptPort("height", "The resulting height from the Rect.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}
}
