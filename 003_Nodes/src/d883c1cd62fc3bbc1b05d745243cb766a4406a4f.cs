/*
 * Formats a DateTime with both a format string and a format provider, which gives text in a chosen
 * layout controlled by a chosen culture.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To String #4", "Calls the To String in Date Time. Overload #4.", MicrosoftDocsFunction = "system.datetime.tostring")]
	internal sealed class DateTimeCallToString3 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("format", "The format parameter.")]
		private InputPort<string> format = new InputPort<string>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            string format = this.format.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            // The format picks the fields, and the provider supplies the names and separators; for
            // example, "MMMM" yields the full month name in the provider's language. A null or
            // empty format uses "G", and a null provider uses the current culture. An invalid
            // format throws FormatException, which skips SetAsDone.
            string result = dateTime.ToString(format, provider);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
