using System;
using System.Collections.Generic;
using System.Reflection;

namespace Utils
{
    /// <summary>
    /// Finds types by their full names among the loaded assemblies.
    /// </summary>
    public static class TypeHelper
    {
        private static readonly Dictionary<string, Type> foundTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Finds a type by its full name in any loaded assembly.
        /// </summary>
        /// <param name="typeName">The full name of the type.</param>
        /// <returns>The type, or <c>null</c> if no loaded assembly has it.</returns>
        public static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            lock (foundTypes)
            {
                Type type;
                if (foundTypes.TryGetValue(typeName, out type))
                {
                    return type;
                }

                type = Type.GetType(typeName, false);
                if (type == null)
                {
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    for (int i = 0; i < assemblies.Length && type == null; i++)
                    {
                        type = assemblies[i].GetType(typeName, false);
                    }
                }

                if (type != null)
                {
                    foundTypes.Add(typeName, type);
                }

                return type;
            }
        }

        /// <summary>
        /// Gets the type if it can be used in a built game, which has no editor assemblies.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The type, or <c>null</c> if it is <c>null</c> or an editor type.</returns>
        public static Type GetRuntimeSafeType(Type type)
        {
            if (type == null || type.Assembly.GetName().Name.StartsWith("UnityEditor", StringComparison.Ordinal))
            {
                return null;
            }

            return type;
        }
    }
}
