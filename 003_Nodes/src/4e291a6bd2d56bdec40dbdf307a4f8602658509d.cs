/*
 * Serialises a DateTime into a 64-bit value with DateTime.ToBinary and outputs it as a long.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To Binary", "Calls the To Binary in Date Time.", MicrosoftDocsFunction = "system.datetime.tobinary")]
	internal sealed class DateTimeCallToBinary : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<long> result = new OutputPort<long>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            // Unlike Ticks, ToBinary packs the Kind into the value. DateTime.FromBinary can
            // therefore restore both the instant and whether it was Local, Utc or Unspecified.
            long result = dateTime.ToBinary();
            this.result.Value = result;
            SetAsDone();
        }
	}
}
