/*
 * Exposes the parameterless DateTime.ToString call as a script action node. OnExecuted reads the
 * dateTime input port, formats the value with the current culture's general pattern, writes the
 * text to the result port and then calls SetAsDone.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To String #1", "Calls the To String in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.tostring")]
	internal sealed class DateTimeCallToString0 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // The text depends on the culture of the running thread, so the same input can produce
            // different strings on machines with different language settings.
            string result = dateTime.ToString();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
