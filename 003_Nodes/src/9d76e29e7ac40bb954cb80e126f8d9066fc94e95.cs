/*
 * Converts a DateTime to local time and outputs the result.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Local Time", "Calls the To Local Time in Date Time.", MicrosoftDocsFunction = "system.datetime.tolocaltime")]
	internal sealed class DateTimeCallToLocalTime : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // A Local input comes back unchanged. Utc and Unspecified inputs are treated as UTC,
            // shifted by the local offset, and returned with Kind Local. If the shift goes past
            // the DateTime range, the value is clamped to MinValue or MaxValue instead of
            // throwing.
            DateTime result = dateTime.ToLocalTime();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
