/*
 * Turns a string input into a DateTime with DateTime.Parse under the current culture and publishes
 * the value on the result port.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Parse #1", "Calls the Parse in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.parse")]
	internal sealed class DateTimeCallParse0 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            // Parse throws on null or unrecognised text, so in that case the result port is not
            // written and SetAsDone is not reached.
            DateTime result = DateTime.Parse(this.s.GetValue());
            this.result.Value = result;
            SetAsDone();
        }
	}
}
