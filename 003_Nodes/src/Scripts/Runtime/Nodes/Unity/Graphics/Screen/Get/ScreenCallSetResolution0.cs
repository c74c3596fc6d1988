using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Action Node ScreenCallSetResolution0.
	/// </summary>
	[ScriptNode("Actions/Unity/Graphics/Screen/Screen Set Resolution #1", "Switches the screen resolution.", UnityDocsFunction = "Screen.SetResolution")]
	internal sealed class ScreenCallSetResolution0 : ScriptAction
	{
		/// <summary>
		/// Raises the executed event.
		/// </summary>
		protected override void OnExecuted()
		{
			int width = this.width.GetValue();
			int height = this.height.GetValue();
			bool fullscreen = this.fullscreen.GetValue();
			int preferredRefreshRate = this.preferredRefreshRate.GetValue();
			Screen.SetResolution(width, height, fullscreen, preferredRefreshRate);

			SetAsDone();
		}

		/// <summary>
		/// The width parameter.
		/// </summary>
		[ScriptPort("width", "The width parameter.")]
		private InputPort<int> width = new InputPort<int>();

		/// <summary>
		/// The height parameter.
		/// </summary>
		[ScriptPort("height", "The height parameter.")]
		private InputPort<int> height = new InputPort<int>();

		/// <summary>
		/// The fullscreen parameter.
		/// </summary>
		[ScriptPort("fullscreen", "The fullscreen parameter.")]
		private InputPort<bool> fullscreen = new InputPort<bool>();

		/// <summary>
		/// The preferred refresh rate parameter.
		/// </summary>
		[ScriptPort("preferredRefreshRate", "The preferred refresh rate parameter.")]
		private InputPort<int> preferredRefreshRate = new InputPort<int>();
	}
}
