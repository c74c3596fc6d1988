using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Writes and reads objects as JSON, through Newtonsoft.Json.
    /// The fields that Unity serializes are written: public fields and fields marked with <see cref="SerializeField"/>,
    /// less those marked <see cref="NonSerializedAttribute"/>; properties are not.
    /// </summary>
    public static class Json
    {
        private static readonly UTF8Encoding Encoding = new UTF8Encoding(false);

        /// <summary>
        /// Writes a value as JSON text.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="compact"><c>true</c> to write it on one line, otherwise indented.</param>
        public static string Serialize(object value, bool compact)
        {
            return JsonConvert.SerializeObject(value, compact ? Formatting.None : Formatting.Indented, CreateSettings(false));
        }

        /// <summary>
        /// Writes a value as JSON text (UTF-8) into a stream, which is left open.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="compact"><c>true</c> to write it on one line, otherwise indented.</param>
        public static void Serialize(object value, Stream stream, bool compact)
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding, 4096, true))
            {
                JsonSerializer serializer = JsonSerializer.Create(CreateSettings(false));
                serializer.Formatting = compact ? Formatting.None : Formatting.Indented;
                serializer.Serialize(writer, value);
            }
        }

        /// <summary>
        /// Reads a value of the given type from JSON text.
        /// </summary>
        /// <param name="text">The JSON text.</param>
        /// <param name="type">The type to read.</param>
        /// <param name="strict"><c>true</c> to fail on members the type does not have, otherwise they are skipped.</param>
        /// <exception cref="JsonException">The text is not JSON of the type.</exception>
        public static object Deserialize(string text, Type type, bool strict)
        {
            return JsonConvert.DeserializeObject(text, type, CreateSettings(strict));
        }

        /// <summary>
        /// Reads a value from a stream of JSON text (UTF-8), which is left open.
        /// </summary>
        /// <param name="stream">The stream to read.</param>
        /// <param name="strict"><c>true</c> to fail on members the type does not have, otherwise they are skipped.</param>
        /// <param name="value">The value read.</param>
        /// <returns><c>true</c> if a value was read; otherwise <c>false</c>, with the reason logged.</returns>
        public static bool TryDeserialize<T>(Stream stream, bool strict, out T value)
        {
            try
            {
                using (StreamReader reader = new StreamReader(stream, Encoding, false, 4096, true))
                {
                    JsonSerializer serializer = JsonSerializer.Create(CreateSettings(strict));
                    object result = serializer.Deserialize(reader, typeof(T));
                    if (result != null)
                    {
                        value = (T)result;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarningFormat("Unable to read JSON of {0}: {1}", typeof(T).Name, ex.Message);
            }

            value = default(T);
            return false;
        }

        private static JsonSerializerSettings CreateSettings(bool strict)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = UnityFieldsContractResolver.Instance,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                MissingMemberHandling = strict ? MissingMemberHandling.Error : MissingMemberHandling.Ignore,
            };
        }

        /// <summary>
        /// Gives the fields Unity serializes as the JSON members.
        /// </summary>
        private sealed class UnityFieldsContractResolver : DefaultContractResolver
        {
            internal static readonly UnityFieldsContractResolver Instance = new UnityFieldsContractResolver();

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        {
                            members.Add(field);
                        }
                    }
                }

                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
