/*
 * Subtracts the second input time span from the first and writes the difference to the result
 * port, all within one OnExecuted call before SetAsDone.
 */
using System;

namespace CytaZa
{
	[ScriptNode("Actions/System/TimeSpan/TimeSpan Subtract", "Calls the Subtract in Time Span.", MicrosoftDocsFunction = "system.timespan.subtract")]
	sealed class TimeSpanCallSubtract : ScriptAction
	{
		[ScriptPort("timeSpan", "The Time Span.")]
		InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

		[ScriptPort("ts", "The ts parameter.")]
		InputPort<TimeSpan> ts = new InputPort<TimeSpan>();

		[ScriptPort("result", "The return value.")]
		OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

		protected override void OnExecuted()
		{
			var t = timeSpan.GetValue();
			var t2 = ts.GetValue();

			// TimeSpan.Subtract throws OverflowException if the difference leaves the TimeSpan
			// range; otherwise, for example, 5 minutes minus 2 minutes gives 3 minutes, and 2
			// minus 5 gives negative 3.
			var r = t.Subtract (t2);
            result.Value = r;

            SetAsDone();
		}
    }
}
