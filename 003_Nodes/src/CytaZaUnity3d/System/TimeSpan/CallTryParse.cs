/*
 * Parses the input string as a time span, sending the success flag and the parsed value to two
 * separate output ports in the same call.
 */
using System;

namespace CytaZa
{
	[ScriptNode("Actions/System/TimeSpan/TimeSpan Try Parse", "Calls the Try Parse in Time Span.", MicrosoftDocsFunction = "system.timespan.tryparse")]
	sealed class TimeSpanCallTryParse : ScriptAction
	{
		[ScriptPort("s", "The s parameter.")]
		InputPort<string> s = new InputPort<string>();

		[ScriptPort("success", "The success value.")]
		OutputPort<bool> success = new OutputPort<bool>();

		[ScriptPort("result", "The output result value.")]
		OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

		protected override void OnExecuted()
		{
			var str = s.GetValue();

			TimeSpan res;

			// TryParse does not throw on bad input, including null; it returns false and leaves
			// res as TimeSpan.Zero, so for example "1:30:00" gives true and 1 hour 30 minutes, and
			// "abc" gives false and zero.
			var ret = TimeSpan.TryParse (str, out res);
			success.Value = ret;
			result.Value = res;
            SetAsDone();
		}
    }
}
