// Part of the Unity stand-in: stands in for UnityEngine.Analytics.Analytics, Unity's analytics service (a server that is not
// here). Each call is recorded as sent and answered as Unity answers a sent event (AnalyticsResult.Ok).
//
// Host API (plain static; EngineHost.Reset does not touch it):
//   Analytics.Sent   what was sent, a line per call, in order: "CustomEvent <name> {key=value, ...}" (the event's data as it was
//                    when sent), "Transaction <productId> <amount> <currency> <receipt> <signature>", "SetUserBirthYear <year>",
//                    "SetUserGender <gender>".
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static partial class Analytics
	{
		public static readonly List<string> Sent = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			return Send("CustomEvent " + customEventName + " {" + data + "}");
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			return Send("Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency + " " + receiptPurchaseData + " " + signature);
		}

		public static AnalyticsResult SetUserBirthYear(int birthYear)
		{
			return Send("SetUserBirthYear " + birthYear);
		}

		public static AnalyticsResult SetUserGender(Gender gender)
		{
			return Send("SetUserGender " + gender);
		}

		private static AnalyticsResult Send(string line)
		{
			lock (Sent) Sent.Add(line);
			return AnalyticsResult.Ok;
		}
	}
}
