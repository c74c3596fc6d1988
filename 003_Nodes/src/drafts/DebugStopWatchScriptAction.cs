/*
 * Debug node that measures the wall-clock time and the frame count from its own execution until
 * its Executed event is raised. It then logs both under the given name.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Debug/Debug Stopwatch", "Used to debug how long a specific route takes to execute.")]
	public class DebugStopWatchScriptAction : ScriptAction
	{
		[ScriptPort("name", "The name of the stop watch. Will be printed in the log with the time.")]
		private InputPort<string> name = new InputPort<string>("default");

		private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

		private string tmpName;
		private int startFrame;

		/// <summary>
		/// The handler is attached on the stage-true pass and removed on the matching pass in
		/// OnDeinit.
		/// </summary>
		protected override void OnInit(bool stage)
		{
			if (stage)
			{
				Executed += OnFinishedExecuting;
			}

			base.OnInit(stage);
		}

		protected override void OnDeinit(bool stage)
		{
			if (stage)
			{
				Executed -= OnFinishedExecuting;
			}

			base.OnDeinit(stage);
		}

		/// <summary>
		/// Caches the name so the log uses the value read at start. Calling Reset before Start
		/// makes each run begin at zero instead of adding to the previous total.
		/// </summary>
		protected override void OnExecuted()
		{
			tmpName = name.GetValue();
			startFrame = UnityEngine.Time.frameCount;

			stopwatch.Reset();
			stopwatch.Start();

			SetAsDone();
		}

		private void OnFinishedExecuting(ScriptAction action)
		{
			stopwatch.Stop();

			System.TimeSpan elapsed = stopwatch.Elapsed;
			// Frames are counted from Time.frameCount at start, so 0 means the event fired in the
			// same frame.
			int frames = UnityEngine.Time.frameCount - startFrame;

			UnityEngine.Debug.Log(string.Format("[Stopwatch] '{0}' time: {1} ({2} frames)", tmpName, elapsed, frames));
		}
	}
}
