/*
 * Formats the date part of a DateTime with the current culture's short date pattern and outputs
 * the text.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Short Date String", "Calls the To Short Date String in Date Time.", MicrosoftDocsFunction = "system.datetime.toshortdatestring")]
	internal sealed class DateTimeCallToShortDateString : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The time of day is dropped, and the layout follows the current culture. The same
            // value can therefore read month-first on one device and day-first on another.
            string result = dateTime.ToShortDateString();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
