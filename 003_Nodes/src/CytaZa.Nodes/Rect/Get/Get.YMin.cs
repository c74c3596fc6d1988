/*
 * Graph action node that reads a Rect and outputs its yMin as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect YMin", "Gets the y min from a Rect.", UnityDocsFunction = "Rect-yMin")]
	internal sealed class RectGetYMin : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("yMin", "The resulting y min from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// yMin is the stored y, so Rect(0, 4, 1, 6) gives 4, and it stays the stored y even
			// when height is negative.
			this.result.Value = rect.yMin;
			SetAsDone();
		}
	}
}
