/*
 * Graph action node that reads a Rect and outputs its xMin, the left edge, as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect XMin", "Gets the x min from a Rect.", UnityDocsFunction = "Rect-xMin")]
	internal sealed class RectGetXMin : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("xMin", "The resulting x min from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// xMin is the stored x, not the smaller of the two edges, so Rect(5, 0, -3, 1) still
			// gives 5.
			this.result.Value = rect.xMin;
			SetAsDone();
		}
	}
}
