/*
 * Moves a DateTime back by a TimeSpan and outputs the new DateTime, which keeps the Kind of the
 * input.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Subtract #2", "Calls the Subtract in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.subtract")]
	internal sealed class DateTimeCallSubtract1 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("value", "The value parameter.")]
		private InputPort<TimeSpan> value = new InputPort<TimeSpan>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            TimeSpan value = this.value.GetValue();
            // For example, 10:30 minus a 90-minute span gives 09:00 on the same day, and a
            // negative span moves the time forward. If the result leaves the DateTime range,
            // Subtract throws and SetAsDone is not reached.
            DateTime result = dateTime.Subtract(value);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
