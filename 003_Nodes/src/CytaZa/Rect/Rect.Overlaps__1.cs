/*
 * Graph action node that tests whether two Rects overlap, with an option to accept inverted Rects,
 * and writes the result to a bool output.
 */
namespace CytaZa
{
	using System;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Overlaps", "Returns true if the other rectangle overlaps this one. If allowInverse is present and true, the widths and heights of the Rects are allowed to take negative values (ie, the min value is greater than the max), and the test will still work.", UnityDocsFunction = "Rect.Overlaps")]
	internal sealed class RectCallOverlaps1 : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("other", "Other rectangle to test overlapping with.")]
		private InputPort<Rect> other = new InputPort<Rect>();

		[ScriptPortAttribute("allowInverse", "Does the test allow the Rects' widths and heights to be negative?")]
		private InputPort<bool> allowInverse = new InputPort<bool>(false);

		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var other = this.other.GetValue();
			var allowInverse = this.allowInverse.GetValue();
			// With allowInverse true, both Rects are first flipped so their width and height are
			// positive; the test then requires strict overlap on both axes, so Rect(0, 0, 5, 5)
			// and Rect(5, 0, 5, 5), which only share an edge, give false.
			var result = rect.Overlaps(other, allowInverse);
			this.result.Value = result;
			SetAsDone();
		}
	}
}
