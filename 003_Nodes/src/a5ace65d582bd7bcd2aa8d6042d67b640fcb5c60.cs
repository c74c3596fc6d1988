/*
 * Formats the time of day of a DateTime with the current culture's long time pattern and outputs
 * the text.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Long Time String", "Calls the To Long Time String in Date Time.", MicrosoftDocsFunction = "system.datetime.tolongtimestring")]
	internal sealed class DateTimeCallToLongTimeString : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The date part is ignored, and the pattern comes from the current culture. A 24-hour
            // culture gives "14:05:09", while en-US gives "2:05:09 PM" for the same value.
            string result = dateTime.ToLongTimeString();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
