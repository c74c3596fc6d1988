/*
 * Formats the date part of a DateTime with the current culture's long date pattern and outputs the
 * text.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Long Date String", "Calls the To Long Date String in Date Time.", MicrosoftDocsFunction = "system.datetime.tolongdatestring")]
	internal sealed class DateTimeCallToLongDateString : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The time of day is dropped. The layout, including the weekday and month names, comes
            // from the current culture, so the text differs between devices with different
            // language settings.
            string result = dateTime.ToLongDateString();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
