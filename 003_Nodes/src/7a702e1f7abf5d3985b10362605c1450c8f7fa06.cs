/*
 * Formats a DateTime with the general "G" pattern of a format provider taken from a port. This
 * lets a graph render the text for a culture other than the current one.
 */
namespace CytaZa
{
	using System;
	using CytaZa;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/System/DateTime/DateTime To String #2", "Calls the To String in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.tostring")]
	internal sealed class DateTimeCallToString1 : ScriptAction
	{
		[ScriptPortAttribute("dateTime", "The Date Time.")]
		private InputPort<DateTime> dateTime = new InputPort<DateTime>();
		
		[ScriptPortAttribute("provider", "The provider parameter.")]
		private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
		
		[ScriptPortAttribute("result", "The return value.")]
		private OutputPort<string> result = new OutputPort<string>();
		
		protected override void OnExecuted()
        {
            DateTime dateTime = this.dateTime.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            // A CultureInfo provider changes the separators and the order of the fields. A null
            // provider makes ToString use the current culture, which matches the parameterless
            // overload.
            string result = dateTime.ToString(provider);
            this.result.Value = result;
            SetAsDone();
        }
	}
}
