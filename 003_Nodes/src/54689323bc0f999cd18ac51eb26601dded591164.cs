/*
 * Reads the weekday of a DateTime and outputs it as a DayOfWeek enum value.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime DayOfWeek", "Gets the day of week from a Date Time.", MicrosoftDocsFunction = "system.datetime.dayofweek")]
	internal sealed class DateTimeGetDayOfWeek : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		/// <summary>
		/// The port is declared as "dayOfWeek" while the field is named result.
		/// </summary>
		[ScriptPortAttribute("dayOfWeek", "The resulting day of week from the Date Time.")]
		private OutputPort<DayOfWeek> result = new OutputPort<DayOfWeek>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // DayOfWeek numbers Sunday as 0 through Saturday as 6. This matters if a later node
            // casts the value to an integer.
            this.result.Value = dateTime.DayOfWeek;
            SetAsDone();
        }
	}
}
