/*
 * Converts a DateTime to a Windows file time and outputs it as a long count of 100-nanosecond
 * intervals.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To File Time", "Calls the To File Time in Date Time.", MicrosoftDocsFunction = "system.datetime.tofiletime")]
	internal sealed class DateTimeCallToFileTime : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<long> result = new OutputPort<long>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // ToFileTime first treats Local and Unspecified values as local time and converts them
            // to UTC. A value earlier than the file-time epoch throws ArgumentOutOfRangeException,
            // which leaves result unset.
            long result = dateTime.ToFileTime();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
