/*
 * Tries to parse free-form text into a DateTime under a provider and styles taken from ports, and
 * reports success separately from the parsed value. The three inputs are read first, then both
 * success and result are written before SetAsDone.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;
	using System.Globalization;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Try Parse #2", "Calls the Try Parse in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.tryparse")]
	internal sealed class DateTimeCallTryParse1 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("styles", "The styles parameter.")]
		private InputPort<DateTimeStyles> styles = new InputPort<DateTimeStyles>();
		
		[ScriptPortAttribute("success", "The success value.")]
		private OutputPort<bool> success = new OutputPort<bool>();
		
		[ScriptPortAttribute("result", "The output result value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            DateTimeStyles styles = this.styles.GetValue();
            DateTime result;
            // Null or unparseable text makes TryParse return false and set result to
            // DateTime.MinValue instead of throwing. An invalid styles combination still throws
            // ArgumentException. With AdjustToUniversal in styles, a successfully parsed value is
            // returned in UTC.
            success.Value = DateTime.TryParse(s, provider, styles, out result);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
