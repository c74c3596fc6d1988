/*
 * Parses free-form date text into a DateTime using the conventions of a format provider taken from
 * a port.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Parse #2", "Calls the Parse in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.parse")]
	internal sealed class DateTimeCallParse1 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            // The provider decides the order of day and month, so "03/04" reads as March 4 under
            // en-US and 3 April under en-GB. A null provider means the current culture. Null or
            // unrecognised text throws, and SetAsDone is skipped.
            DateTime result = DateTime.Parse(s, provider);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
