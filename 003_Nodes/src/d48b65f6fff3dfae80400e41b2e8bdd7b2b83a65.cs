/*
 * Tries to parse text into a DateTime with the current culture, and exposes success and the parsed
 * value as separate outputs.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Try Parse #1", "Calls the Try Parse in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.tryparse")]
	internal sealed class DateTimeCallTryParse0 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("success", "The success value.")]
		private OutputPort<bool> success = new OutputPort<bool>();
		
		[ScriptPortAttribute("result", "The output result value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            DateTime result;
            // TryParse does not throw for bad or null text. It returns false and sets result to
            // DateTime.MinValue, and that value is then written to the result port. Only success
            // separates a failed parse from a real MinValue input.
            success.Value = DateTime.TryParse(s, out result);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
