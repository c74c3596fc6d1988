/*
 * Relabels the Kind of a DateTime as Local, Utc or Unspecified without changing its clock value,
 * and outputs the relabelled DateTime.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Specify Kind", "Calls the Specify Kind in Date Time.", MicrosoftDocsFunction = "system.datetime.specifykind")]
	internal sealed class DateTimeCallSpecifyKind : ScriptAction
	{
		[ScriptPortAttribute("value", "The value parameter.")]
		private InputPort<DateTime> value = new InputPort<DateTime>();
		
		[ScriptPortAttribute("kind", "The kind parameter.")]
		private InputPort<DateTimeKind> kind = new InputPort<DateTimeKind>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<DateTime> result = new OutputPort<DateTime>();
		
		protected override void OnExecuted()
        {
            DateTime value = this.value.GetValue();
            DateTimeKind kind = this.kind.GetValue();
            // SpecifyKind keeps the tick count, so 12:00 tagged Unspecified becomes 12:00 tagged
            // Utc, with no conversion. The new Kind changes how later nodes such as To Local Time
            // or To Universal Time convert the value.
            DateTime result = DateTime.SpecifyKind(value, kind);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
