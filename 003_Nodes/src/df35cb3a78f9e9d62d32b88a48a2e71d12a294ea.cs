/*
 * Reports whether a year number is a leap year in the Gregorian calendar.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Is Leap Year", "Calls the Is Leap Year in Date Time.", MicrosoftDocsFunction = "system.datetime.isleapyear")]
	internal sealed class DateTimeCallIsLeapYear : ScriptAction
	{
		[ScriptPortAttribute("year", "The year parameter.")]
		private InputPort<int> year = new InputPort<int>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<bool> result = new OutputPort<bool>();
		
		protected override void OnExecuted()
        {
            // Years divisible by 4 are leap years, except centuries not divisible by 400. So year
            // 8 and year 400 give true, and year 100 gives false. A year outside 1 to 9999 throws
            // ArgumentOutOfRangeException.
            bool result = DateTime.IsLeapYear(this.year.GetValue());
            this.result.Value = result;
            SetAsDone();
        }
	}
}
