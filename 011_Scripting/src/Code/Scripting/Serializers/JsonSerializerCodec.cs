/*
 * Converts script values to and from JSON text through the Json utility, so
 * ScriptSerializationCodec can store the registered types.
 */
using CytaZa;
using System;
using UnityEngine;
using Utils;

namespace ResourceManager.ScriptingNodes.Serializers
{
	/// <summary>
	///   <para>A serializer to serialize and deserialize JSON.</para>
	/// </summary>
	internal sealed class JsonSerializerCodec : ScriptSerializationCodec
	{
		public override object Deserialize(Type type, string text)
		{
			try
			{
				return Json.Deserialize(text, type, false);
			}
			catch(Exception ex)
			{
				// A parse failure is logged, not rethrown, so callers get null for malformed text.
				Debug.LogException(ex);
				return null;
			}
		}

		public override string Serialize(object value)
		{
			return Json.Serialize(value, true);
		}
	}
}
