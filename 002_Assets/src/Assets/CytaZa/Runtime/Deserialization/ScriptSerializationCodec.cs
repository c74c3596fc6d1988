/*
 * Abstract base for codecs that turn values into text and back, with a static registry mapping
 * each Type to one codec. RegisterCodec replaces any existing entry, and FindCodec matches the
 * exact Type key only. Null arguments throw ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace CytaZa
{
	public abstract class ScriptSerializationCodec
	{
		private static Dictionary<Type, ScriptSerializationCodec> codecs = new Dictionary<Type, ScriptSerializationCodec>();

		public static void RegisterCodec(Type type, ScriptSerializationCodec codec)
		{
			if(type == null) throw new ArgumentNullException("type");
			if(codec == null) throw new ArgumentNullException("codec");

			codecs[type] = codec;
		}

		public static bool UnregisterCodec(Type type)
		{
			if(type == null) throw new ArgumentNullException("type");

			return codecs.Remove(type);
		}

		public static bool FindCodec(Type type, out ScriptSerializationCodec codec)
		{
			if(type == null) throw new ArgumentNullException("type");

			return codecs.TryGetValue(type, out codec);
		}

		protected ScriptSerializationCodec()
		{
		}

		public abstract string Serialize(object value);
		public abstract object Deserialize(Type type, string text);
	}
}
