/*
 * Converts the input time span to text with its default ToString and writes the string to the
 * result port before SetAsDone.
 */
using System;

namespace CytaZa
{
	[ScriptNode("Actions/System/TimeSpan/TimeSpan To String", "Calls the To String in Time Span.", MicrosoftDocsFunction = "system.timespan.tostring")]
	sealed class TimeSpanCallToString : ScriptAction
	{
		[ScriptPort("timeSpan", "The Time Span.")]
		InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

		[ScriptPort("result", "The return value.")]
		OutputPort<string> result = new OutputPort<string>();

		protected override void OnExecuted()
		{
			var t = timeSpan.GetValue();

			// The parameterless ToString uses the constant "c" format, so 1.5 hours becomes
			// "01:30:00" and 1 day 2 hours becomes "1.02:00:00".
			var r = t.ToString ();
            result.Value = r;

            SetAsDone();
		}
    }
}
