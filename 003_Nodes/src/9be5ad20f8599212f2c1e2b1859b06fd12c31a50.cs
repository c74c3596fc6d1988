/*
 * Reports whether a DateTime falls within daylight saving time in the local time zone.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Is Daylight Saving Time", "Calls the Is Daylight Saving Time in Date Time.", MicrosoftDocsFunction = "system.datetime.isdaylightsavingtime")]
	internal sealed class DateTimeCallIsDaylightSavingTime : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<bool> result = new OutputPort<bool>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The check follows the device's local zone rules, and a value whose Kind is Utc
            // yields false. The same value can therefore give different results on devices in
            // different zones.
            bool result = dateTime.IsDaylightSavingTime();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
