/*
 * Flow nodes that hold a route: for a time in seconds, for a number of Update calls, or until a
 * number of executes has arrived. Each node resets its counter and caches its input in OnExecuted,
 * and ends at once there if the target is already met. After that, Update or OnOverflowExecute
 * advances the counter and calls SetAsDone when it reaches the cached target.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Flow/Pause", "Pauses for a specified amount of time.")]
	internal sealed class PauseScriptAction : ScriptAction
	{
		[AllowOnlyPositive]
		[ScriptPort("pauseTime", "The time in seconds to pause.")]
		private InputPort<float> pauseTime = new InputPort<float>(1.0f);

		private float timer;
		private float cachedPauseTime;

		protected override void OnExecuted()
		{
			timer = 0.0f;
			cachedPauseTime = pauseTime.GetValue();

			// A pauseTime of 0 ends the node here without waiting for an Update.
			if (timer >= cachedPauseTime)
			{
				SetAsDone();
			}
		}

		public override void Update(float dt)
		{
			// Elapsed time accumulates from dt. With a pauseTime of 1 and a dt of 0.016, the node
			// ends on the 63rd Update, at 1.008 s.
			timer += dt;

			if (timer >= cachedPauseTime)
			{
				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/CytaZa/Flow/Pause Frames", "Pauses for a specified amount of frames.")]
	internal sealed class PauseFramesScriptAction : ScriptAction
	{
		[AllowOnlyPositive]
		[ScriptPort("frameCount", "The amount of frames to pause.")]
		private InputPort<int> frameCount = new InputPort<int>(1);

		private int framesRun;
		private int cachedPauseFrames;

		protected override void OnExecuted()
		{
			framesRun = 0;
			cachedPauseFrames = frameCount.GetValue();

			if (framesRun >= cachedPauseFrames)
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// Checks before counting, so a frameCount of N ends on Update N+1. With 1, the first
		/// Update counts the frame and the second finishes.
		/// </summary>
		public override void Update(float dt)
		{
			if (framesRun >= cachedPauseFrames)
			{
				SetAsDone();
			}
			else
			{
				framesRun++;
			}
		}
	}

	[ScriptNode("Actions/CytaZa/Flow/Wait For Executes", "Waits for a count of executes before continuing.")]
	internal sealed class WaitExecutesScriptAction : ScriptAction
	{
		[AllowOnlyPositive]
		[ScriptPort("waitCount", "The count of executes to wait for.")]
		private InputPort<int> waitCount = new InputPort<int>(2);

		private int currentExecuted;
		private int cachedWaitCount;

		protected override void OnExecuted()
		{
			// Starts at 1 because the execute that started the node counts. With a waitCount of 2
			// the next overflow execute finishes it, and a waitCount of 1 finishes at once.
			currentExecuted = 1;
			cachedWaitCount = waitCount.GetValue();

			if (currentExecuted >= cachedWaitCount)
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// Each call adds one execute toward the cached count.
		/// </summary>
		protected override void OnOverflowExecute()
		{
			currentExecuted++;

			if (currentExecuted >= cachedWaitCount)
			{
				SetAsDone();
			}
		}
	}
}
