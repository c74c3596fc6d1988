/*
 * Removes the time of day from a DateTime and outputs the same calendar day at midnight.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Date", "Gets the date from a Date Time.", MicrosoftDocsFunction = "system.datetime.date")]
	internal sealed class DateTimeGetDate : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		/// <summary>
		/// The port is declared with the name "date" although the field is called result.
		/// </summary>
		[ScriptPortAttribute("date", "The resulting date from the Date Time.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // Date keeps the Kind of the input and sets the hour, minute, second and fraction to
            // zero, so 18:45 becomes 00:00 of the same day.
            this.result.Value = dateTime.Date;
            SetAsDone();
        }
	}
}
