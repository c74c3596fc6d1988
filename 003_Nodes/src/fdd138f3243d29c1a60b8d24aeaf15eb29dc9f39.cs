/*
 * Computes the interval between two DateTime values and outputs it as a TimeSpan.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Subtract #1", "Calls the Subtract in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.subtract")]
	internal sealed class DateTimeCallSubtract0 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("value", "The value parameter.")]
		private InputPort<DateTime> value = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            DateTime value = this.value.GetValue();
            // The result is dateTime minus value, so it is negative when value is later. For
            // example, 18:00 minus 09:30 on the same day gives 8 hours 30 minutes. Subtract works
            // on raw ticks and ignores Kind, so a Local input and a Utc input are not converted to
            // a common zone.
            TimeSpan result = dateTime.Subtract(value);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
