/*
 * Graph action node that reads a Rect and outputs its x coordinate as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect X", "Gets the x from a Rect.", UnityDocsFunction = "Rect-x")]
	internal sealed class RectGetX : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("x", "The resulting x from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// For Unity's Rect, x is the same stored value as xMin, so Rect(3, 4, 10, 2) gives 3.
			this.result.Value = rect.x;
			SetAsDone();
		}
	}
}
