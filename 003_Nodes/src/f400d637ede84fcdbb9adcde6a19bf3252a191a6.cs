/*
 * Parses free-form text into a DateTime using a format provider and DateTimeStyles flags, and
 * outputs the value.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;
	using System.Globalization;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Parse #3", "Calls the Parse in Date Time. Overload #3.", MicrosoftDocsFunction = "system.datetime.parse")]
	internal sealed class DateTimeCallParse2 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("styles", "The styles parameter.")]
		private InputPort<DateTimeStyles> styles = new InputPort<DateTimeStyles>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            DateTimeStyles styles = this.styles.GetValue();
            // styles changes how the text is read. AllowWhiteSpaces accepts extra spaces.
            // AssumeUniversal treats text without a zone as UTC, then converts it to local time
            // unless AdjustToUniversal is also set. Null or unparseable text throws, as does an
            // invalid styles combination; then result is left unwritten and SetAsDone is not
            // called.
            DateTime result = DateTime.Parse(s, provider, styles);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
