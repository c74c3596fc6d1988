/*
 * Graph action node that reads a Rect and outputs its position as a Vector2.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Position", "Gets the position from a Rect.", UnityDocsFunction = "Rect-position")]
	internal sealed class RectGetPosition : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("position", "The resulting position from the Rect.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// position is (x, y), the same values min returns, so Rect(1, 2, 3, 4) gives (1, 2);
			// width and height play no part.
			this.result.Value = rect.position;
			SetAsDone();
		}
	}
}
