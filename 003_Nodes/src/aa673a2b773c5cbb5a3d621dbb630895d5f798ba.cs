/*
 * Outputs the position of a DateTime's day within its year as an int.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime DayOfYear", "Gets the day of year from a Date Time.", MicrosoftDocsFunction = "system.datetime.dayofyear")]
	internal sealed class DateTimeGetDayOfYear : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("dayOfYear", "The resulting day of year from the Date Time.")]
		private OutputPort<int> result = new OutputPort<int>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The value is 1 for the first of January and reaches 365, or 366 in leap years. The
            // 29th of February is day 60. The port is declared as "dayOfYear" although the field
            // is result.
            this.result.Value = dateTime.DayOfYear;
            SetAsDone();
        }
	}
}
