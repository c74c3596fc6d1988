/*
 * Two script actions pass graph inputs on to the AnalyticsAPI wrapper: one builds a custom event
 * from parallel key and value arrays, the other sends a transaction. Each writes to its result
 * port whether Unity analytics reported Ok. Each always marks itself done, so the graph continues
 * even when sending fails.
 */
using Analytics;
using UnityEngine;
using CytaZa;

namespace Analytics.ScriptingNodes
{
	[ScriptNode("Actions/Analytics/Analytics Send Event", "Sends an event through into the Analytics.", UnityDocsFunction = "Analytics.Analytics.CustomEvent")]
	public sealed class AnalyticsSendEventScriptAction : ScriptAction
	{
		[ScriptPort("eventName", "The event name.")]
		private InputPort<string> eventName = new InputPort<string>();

		[ScriptPort("parameterKeys", "The parameter keys.")]
		private ArrayInputPort<string> parameterKeys = new ArrayInputPort<string>();

		[ScriptPort("parameterValues", "The parameter values. Must be the same count of items as the keys.")]
		private ArrayInputPort<object> parameterValues = new ArrayInputPort<object>();

		[ScriptPort("result", "If successful.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			string[] keys = parameterKeys.GetValue();
			object[] values = parameterValues.GetValue();

			// Keys and values are paired by index, so a missing array or mismatched lengths send
			// nothing and report false.
			if (keys != null && values != null && values.Length == keys.Length)
			{
				// GetEvent may return a pooled container that has been cleared; SendEvent puts it
				// back in the pool after sending.
				var eventData = AnalyticsAPI.GetEvent();

				for (int i = 0; i < keys.Length; ++i)
				{
					var key = keys[i];
					var value = values[i];

					// Bad pairs are logged and skipped, and the event is still sent with the rest.
					// Example: keys {a, "", c} with values {1, 2, 2.5f} sends only a=1 and c=2.5.
					if (!string.IsNullOrEmpty(key) && value != null)
					{
						// Only boxed int, float, bool and string are accepted; a double or any
						// other type is logged and left out.
						if (value is int)
						{
							// The container stores pairs with Dictionary.Add, so a key repeated in
							// the array throws here.
							eventData.Add(key, (int)value);
						}
						else if (value is float)
						{
							eventData.Add(key, (float)value);
						}
						else if (value is bool)
						{
							eventData.Add(key, (bool)value);
						}
						else if (value is string)
						{
							eventData.Add(key, value as string);
						}
						else
						{
							LogError("Unsupported parameter value at index[" + i + "]: " + value.GetType().FullName);
						}
					}
					else
					{
						LogError("The key and/or value has not set to a proper value.");
					}
				}

				// True only when the wrapper gets AnalyticsResult.Ok; a null container would also
				// give false.
				result.Value = AnalyticsAPI.SendEvent(eventName, eventData);
			}
			else
			{
				result.Value = false;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Analytics/Analytics Transaction", "Sends a transaction through into the Analytics.", UnityDocsFunction = "Analytics.Analytics.Transaction")]
	public sealed class AnalyticsTransactionScriptAction : ScriptAction
	{
		[ScriptPort("productId", "The product id.")]
		private InputPort<string> productId = new InputPort<string>();

		[ScriptPort("amount", "The transaction amount.")]
		private InputPort<decimal> amount = new InputPort<decimal>();

		[ScriptPort("currency", "The currency.")]
		private InputPort<string> currency = new InputPort<string>();

		[AllowNull]
		[ScriptPort("receiptPurchaseData", "The recepit purchase data.")]
		private InputPort<string> receiptPurchaseData = new InputPort<string>();

		[AllowNull]
		[ScriptPort("signature", "The transaction signature.")]
		private InputPort<string> signature = new InputPort<string>();

		[ScriptPort("result", "If successful.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			// The wrapper locks around the Unity Transaction call and returns true only for an Ok
			// result.
			result.Value = AnalyticsAPI.Transaction(productId, amount, currency, receiptPurchaseData, signature);

			SetAsDone();
		}
	}
}
