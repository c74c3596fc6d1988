/*
 * Converts a DateTime to an OLE Automation date, which is a double counting days, and outputs it.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To OADate", "Calls the To OADate in Date Time.", MicrosoftDocsFunction = "system.datetime.tooadate")]
	internal sealed class DateTimeCallToOADate : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<double> result = new OutputPort<double>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // For values on or after the OLE base day, the whole part counts days and the fraction
            // holds the time of day. Noon gives a fraction of .5, and 06:00 gives .25.
            double result = dateTime.ToOADate();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
