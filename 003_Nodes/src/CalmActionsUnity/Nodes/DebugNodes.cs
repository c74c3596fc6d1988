/*
 * Three graph actions wrap Unity's Debug calls. Each one makes its call inside OnExecuted and then
 * calls SetAsDone in the same step, so none of them waits across frames. The draw-line action
 * reads its five input ports and passes them straight to Debug.DrawLine.
 */
using System;
using CytaZa;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Debug/Debug Break", "Pauses the editor.", UnityDocsFunction="Debug.Break")]
	internal sealed class DebugCallBreak : ScriptAction
	{
		protected override void OnExecuted()
		{
			UnityEngine.Debug.Break();

			// The action completes right away, even though Debug.Break only pauses the editor
			// afterwards.
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Debug/Debug Clear Developer Console", "Clears errors from the developer console.", UnityDocsFunction="Debug.ClearDeveloperConsole")]
	internal sealed class DebugCallClearDeveloperConsole : ScriptAction
	{
		protected override void OnExecuted()
		{
			UnityEngine.Debug.ClearDeveloperConsole();

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Debug/Debug Draw Line", "Draws a line between specified start and end points.", UnityDocsFunction="Debug.DrawLine")]
	internal sealed class DebugCallDrawLine : ScriptAction
	{
		[ScriptPort("start", "Point in world space where the line should start.")]
		private InputPort< UnityEngine.Vector3 > start = new InputPort< UnityEngine.Vector3 >();

		[ScriptPort("end", "Point in world space where the line should end.")]
		private InputPort< UnityEngine.Vector3 > end = new InputPort< UnityEngine.Vector3 >();

		[ScriptPort("color", "Color of the drawn line.")]
		private InputPort< UnityEngine.Color > color = new InputPort< UnityEngine.Color >(UnityEngine.Color.white);

		[ScriptPort("duration", "How long the line will be visible for (in seconds).")]
		private InputPort< float > duration = new InputPort< float >(2.0f);

		[ScriptPort("depthTest", "Should the line be obscured by other objects closer to the camera?")]
		private InputPort< bool > depthTest = new InputPort< bool >(true);

		protected override void OnExecuted()
		{
			// Each port goes where a Vector3, Color, float or bool is expected, so the ports must
			// convert implicitly to their values. A duration of 2.0 keeps the line visible for two
			// seconds.
			UnityEngine.Debug.DrawLine(this.start,
									   this.end,
									   this.color,
									   this.duration,
									   this.depthTest);

			SetAsDone();
		}
	}
}
