/*
 * Graph action node that reads a Rect and outputs its yMax as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect YMax", "Gets the y max from a Rect.", UnityDocsFunction = "Rect-yMax")]
	internal sealed class RectGetYMax : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("yMax", "The resulting y max from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// yMax is derived as y plus height, so Rect(0, 4, 1, 6) gives 10, and a negative
			// height makes it smaller than yMin.
			this.result.Value = rect.yMax;
			SetAsDone();
		}
	}
}
