/*
 * Converts a DateTime to a Windows file time in UTC terms and outputs it as a long.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To File Time Utc", "Calls the To File Time Utc in Date Time.", MicrosoftDocsFunction = "system.datetime.tofiletimeutc")]
	internal sealed class DateTimeCallToFileTimeUtc : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<long> result = new OutputPort<long>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The output counts 100-nanosecond intervals since the file-time epoch. An input
            // earlier than that epoch throws ArgumentOutOfRangeException before result is written,
            // and SetAsDone is skipped.
            long result = dateTime.ToFileTimeUtc();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
