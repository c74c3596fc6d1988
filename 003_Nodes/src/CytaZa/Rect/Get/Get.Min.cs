/*
 * Graph action node that reads a Rect and outputs its min corner, (xMin, yMin), as a Vector2.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Min", "Gets the min from a Rect.")]
	internal sealed class RectGetMin : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("min", "The resulting min from the Rect.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// min is the stored x and y, so Rect(1, 2, 3, 4) gives (1, 2), even when width or
			// height is negative.
			this.result.Value = rect.min;
			SetAsDone();
		}
	}
}
