/*
 * Parses text into a DateTime that must match one exact format string. The provider supplies the
 * culture-specific names and separators.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Parse Exact #1", "Calls the Parse Exact in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.parseexact")]
	internal sealed class DateTimeCallParseExact0 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("format", "The format parameter.")]
		private InputPort<string> format = new InputPort<string>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            string format = this.format.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            // With format "HH:mm", the text must be a two-digit hour, a colon and a two-digit
            // minute, so "9:05" fails. Mismatched text throws FormatException, and a null s or
            // format throws ArgumentNullException; either way SetAsDone is not reached.
            DateTime result = DateTime.ParseExact(s, format, provider);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
