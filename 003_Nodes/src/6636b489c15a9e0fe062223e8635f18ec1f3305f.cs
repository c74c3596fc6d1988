/*
 * Outputs the day-of-month part of a DateTime as an int.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Day", "Gets the day from a Date Time.", MicrosoftDocsFunction = "system.datetime.day")]
	internal sealed class DateTimeGetDay : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("day", "The resulting day from the Date Time.")]
		private OutputPort<int> result = new OutputPort<int>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The value ranges from 1 to 31 and comes from the stored date alone, with no
            // time-zone conversion. The port is declared as "day" although the field is result.
            this.result.Value = dateTime.Day;
            SetAsDone();
        }
	}
}
