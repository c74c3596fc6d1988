/*
 * A static constructor builds one JSON codec and registers it for both ResourceFilterRules and
 * ResourceFilterRule. The Preserve attribute keeps Unity's code stripping from removing this
 * class.
 */
using CytaZa;
using ResourceManager.Rules;
using ResourceManager.ScriptingNodes.Serializers;
using UnityEngine.Scripting;

namespace ResourceManager.ScriptingNodes
{
	/// <summary>
	///   <para>A helper class to register serialization codecs.</para>
	/// </summary>
	[Preserve, InitializeWithScript]
	internal static class SerializerHelper
	{
		static SerializerHelper()
		{
			serializer = new JsonSerializerCodec();
			ScriptSerializationCodec.RegisterCodec(typeof(ResourceFilterRules), serializer);
			ScriptSerializationCodec.RegisterCodec(typeof(ResourceFilterRule), serializer);
		}

		/// <summary>
		/// One instance serves both registered types.
		/// </summary>
		private static JsonSerializerCodec serializer;
	}
}
