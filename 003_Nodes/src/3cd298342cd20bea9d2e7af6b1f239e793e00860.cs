/*
 * Formats a DateTime with a format string taken from a port, under the current culture, and sends
 * the text to the result port.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To String #3", "Calls the To String in Date Time. Overload #3.", MicrosoftDocsFunction = "system.datetime.tostring")]
	internal sealed class DateTimeCallToString2 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("format", "The format parameter.")]
		private InputPort<string> format = new InputPort<string>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            string format = this.format.GetValue();
            // A null or empty format falls back to the general "G" pattern. "yyyy-MM-dd" gives a
            // four-digit year, then a two-digit month and day, separated by hyphens. An invalid
            // format throws FormatException before the output is written.
            string result = dateTime.ToString(format);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
