/*
 * Parses text into a DateTime that must match one of several exact format strings. The provider
 * sets the culture-specific names and separators, and style adjusts how whitespace and time zones
 * are handled.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;
	using System.Globalization;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Parse Exact #3", "Calls the Parse Exact in Date Time. Overload #3.", MicrosoftDocsFunction = "system.datetime.parseexact")]
	internal sealed class DateTimeCallParseExact2 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("formats", "The formats parameter.")]
		private InputPort<string[]> formats = new InputPort<string[]>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("style", "The style parameter.")]
		private InputPort<DateTimeStyles> style = new InputPort<DateTimeStyles>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            string[] formats = this.formats.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            DateTimeStyles style = this.style.GetValue();
            // ParseExact succeeds if the text matches any entry in formats. It throws
            // FormatException when none match, ArgumentNullException when s or formats is null,
            // and ArgumentException for an invalid style combination. In each of these cases
            // result stays unset and SetAsDone is skipped.
            DateTime result = DateTime.ParseExact(s, formats, provider, style);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
