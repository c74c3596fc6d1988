/*
 * Outputs the TypeCode of a DateTime input.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime Get Type Code", "Calls the Get Type Code in Date Time.", MicrosoftDocsFunction = "system.datetime.gettypecode")]
	internal sealed class DateTimeCallGetTypeCode : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<TypeCode> result = new OutputPort<TypeCode>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // GetTypeCode on a DateTime returns TypeCode.DateTime for every value, so the output
            // never changes with the date held in the input port.
            TypeCode result = dateTime.GetTypeCode();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
