/*
 * Graph action node that reads a Rect and outputs its y coordinate as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Y", "Gets the y from a Rect.", UnityDocsFunction = "Rect-y")]
	internal sealed class RectGetY : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("y", "The resulting y from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// y is the same stored value as yMin, so Rect(3, 4, 10, 2) gives 4.
			this.result.Value = rect.y;
			SetAsDone();
		}
	}
}
