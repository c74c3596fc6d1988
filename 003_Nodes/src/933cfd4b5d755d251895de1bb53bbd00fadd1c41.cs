/*
 * Converts a DateTime to UTC and outputs the converted value.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Universal Time", "Calls the To Universal Time in Date Time.", MicrosoftDocsFunction = "system.datetime.touniversaltime")]
	internal sealed class DateTimeCallToUniversalTime : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // A Utc input comes back unchanged. Local and Unspecified inputs are both treated as
            // local time and shifted by the local zone's offset, so an Unspecified value that
            // already holds UTC is shifted again.
            DateTime result = dateTime.ToUniversalTime();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
