using System;
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace Analytics
{
	public static class AnalyticsAPI
	{
		#region Internal fields

		private static bool IsDebugBuild
		{
			get { return Debug.isDebugBuild; }
		}

		private static object syncObject = new System.Object();
		private static Queue<AnalyticsEventData> eventPool = new Queue<AnalyticsEventData>();

		#endregion

		#region Public API

		/// <sumamry>Sends a transaction through to the UnityEngine analytics.</summary>
		public static bool Transaction(string productId, decimal amount, string currency)
		{
			return Transaction(productId, amount, currency, null, null);
		}

		/// <sumamry>Sends a transaction through to the UnityEngine analytics.</summary>
		public static bool Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			lock (syncObject)
			{
				var result = UnityEngine.Analytics.Analytics.Transaction(productId, amount, currency, receiptPurchaseData, signature);

				if (IsDebugBuild)
				{
					PrintResult(result, "Ignored transaction.");
				}

				return result == AnalyticsResult.Ok;
			}
		}

		/// <sumamry>Sends an event through to the UnityEngine analytics.</summary>
		public static bool SendEvent(string eventName, AnalyticsEventData eventData)
		{
			if (eventData == null)
			{
				return false;
			}

			lock (syncObject)
			{
				var result = UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData.InternalData);

				if (IsDebugBuild)
				{
					PrintResult(result, "Ignored event: " + eventName);
				}

				lock (eventPool)
				{
					eventPool.Enqueue(eventData);
				}

				return result == AnalyticsResult.Ok;
			}
		}

		/// <sumamry>Gets a custom data container for an event.</summary>
		public static AnalyticsEventData GetEvent()
		{
			lock (eventPool)
			{
				if (eventPool.Count > 0)
				{
					var data = eventPool.Dequeue();
					data.Clear();
					return data;
				}
				else
				{
					return new AnalyticsEventData();
				}
			}
		}

		/// <sumamry>Sets the current users age.</summary>
		/// <param name="age">The user age, used to calculate the birth year.</param>
		public static void SetUserAge(int age)
		{
			var now = System.DateTime.UtcNow;
			var birthYear = now.Year - age;
			SetUserBirthYear(birthYear);
		}

		/// <sumamry>Sets the current user birth year.</summary>
		/// <param name="birthYear">Year of birth for the user.</param>
		public static void SetUserBirthYear(int birthYear)
		{
			if (birthYear > DateTime.UtcNow.Year)
				throw new System.ArgumentOutOfRangeException("birthYear");

			if (birthYear < 1900)
				throw new System.ArgumentOutOfRangeException("birthYear");

			UnityEngine.Analytics.Analytics.SetUserBirthYear(birthYear);
		}

		/// <sumamry>Sets the current user current gender.</summary>
		public static void SetUserGender(UserGenders gender)
		{
			Gender nativeGender = Gender.Unknown;
			switch (gender)
			{
				case UserGenders.Male:
					nativeGender = Gender.Male;
					break;

				case UserGenders.Female:
					nativeGender = Gender.Female;
					break;

				case UserGenders.Other:
					nativeGender = Gender.Unknown;
					break;
			}

			UnityEngine.Analytics.Analytics.SetUserGender(nativeGender);
		}

		#endregion

		#region Internal functions

		/// <sumamry>Verifies and prints the Analytics API responses.</summary>
		private static void PrintResult(AnalyticsResult result, string extraText)
		{
			if (Debug.isDebugBuild)
			{
				switch (result)
				{
					case AnalyticsResult.AnalyticsDisabled:
						Debug.Log("[ANALYTICS] Analytics has is disabled. " + extraText);
						break;

					case AnalyticsResult.NotInitialized:
						Debug.Log("[ANALYTICS] Analytics has not yet been initialized. " + extraText);
						break;

					case AnalyticsResult.InvalidData:
						Debug.Log("[ANALYTICS] Invalid data was passed. " + extraText);
						break;

					case AnalyticsResult.SizeLimitReached:
						Debug.Log("[ANALYTICS] The data exceeded the size limit. " + extraText);
						break;

					case AnalyticsResult.TooManyItems:
						Debug.Log("[ANALYTICS] A field was longer than permitted. " + extraText);
						break;

					case AnalyticsResult.TooManyRequests:
						Debug.Log("[ANALYTICS] There are too many requests for Analytics right now. " + extraText);
						break;

					case AnalyticsResult.UnsupportedPlatform:
						Debug.Log("[ANALYTICS] The current platform is unsupported. " + extraText);
						break;
				}
			}
		}

		#endregion
	}

	public sealed class AnalyticsEventData
	{
		#region Internal fields

		private Dictionary<string, object> data = new Dictionary<string, object>();

		#endregion

		#region Public API

		/// <sumamry>Number of items currently in the event.</summary>
		public int Count
		{
			get { return data.Count; }
		}

		internal Dictionary<string, object> InternalData
		{
			get { return data; }
		}

		/// <sumamry>Clears all items in the event.</summary>
		public void Clear()
		{
			data.Clear();
		}

		/// <sumamry>Adds a key value pair to the event.</summary>
		public void Add(string key, int value)
		{
			data.Add(key, value);
		}

		/// <sumamry>Adds a key value pair to the event.</summary>
		public void Add(string key, float value)
		{
			data.Add(key, value);
		}

		/// <sumamry>Adds a key value pair to the event.</summary>
		public void Add(string key, bool value)
		{
			data.Add(key, value);
		}

		/// <sumamry>Adds a key value pair to the event.</summary>
		public void Add(string key, string value)
		{
			data.Add(key, value);
		}

		/// <sumamry>Sets a value for a key in the event.</summary>
		public void Set(string key, int value)
		{
			data[key] = value;
		}

		/// <sumamry>Sets a value for a key in the event.</summary>
		public void Set(string key, float value)
		{
			data[key] = value;
		}

		/// <sumamry>Sets a value for a key in the event.</summary>
		public void Set(string key, bool value)
		{
			data[key] = value;
		}

		/// <sumamry>Sets a value for a key in the event.</summary>
		public void Set(string key, string value)
		{
			data[key] = value;
		}

		/// <sumamry>Removes a key value pair from the event.</summary>
		public void Remove(string key)
		{
			data.Remove(key);
		}

		#endregion
	}
}
