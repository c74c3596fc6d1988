/*
 * Wraps the multi-format DateTime.TryParseExact call as a node that reports both whether parsing
 * succeeded and the parsed value. All four inputs are read before the call. The boolean goes to
 * success, and the out value goes to result before SetAsDone is called.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;
	using System.Globalization;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Try Parse Exact #2", "Calls the Try Parse Exact in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.tryparseexact")]
	internal sealed class DateTimeCallTryParseExact1 : ScriptAction
	{
		[ScriptPortAttribute("s", "The s parameter.")]
		private InputPort<string> s = new InputPort<string>();
		
		[ScriptPortAttribute("formats", "The formats parameter.")]
		private InputPort<string[]> formats = new InputPort<string[]>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("style", "The style parameter.")]
		private InputPort<DateTimeStyles> style = new InputPort<DateTimeStyles>();
		
		[ScriptPortAttribute("success", "The success value.")]
		private OutputPort<bool> success = new OutputPort<bool>();
		
		[ScriptPortAttribute("result", "The output result value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            string s = this.s.GetValue();
            string[] formats = this.formats.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            DateTimeStyles style = this.style.GetValue();
            DateTime result;
            // If the text matches none of the entries in formats, the call does not throw: it
            // returns false and sets result to DateTime.MinValue. Only success tells a failure
            // apart from a real MinValue. A null provider falls back to the current culture.
            success.Value = DateTime.TryParseExact(s, formats, provider, style, out result);
            // result is written on both the success and the failure path, so after a failed parse
            // it holds MinValue rather than the value from an earlier run.
            this.result.Value = result;
            SetAsDone();
        }
	}
}
