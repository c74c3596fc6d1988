/*
 * Builds its lookup tables once, in the static constructor, by scanning the types of every
 * non-dynamic assembly loaded in the current domain. The initializers run only after every type
 * has been recorded. FindType then resolves a name from the tables and, failing that, through
 * array handling and Type.GetType. GetNodeAttribute reads a node type's attribute once and caches
 * it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Finds the types that scripts name, by full name or by a node's old class name, and the node
    /// attributes of node types. Before the first script is read, it runs the static constructors of the
    /// [InitializeWithScript] classes, which register what scripts rely on (actor events, codecs).
    /// </summary>
    public static class ScriptTypeRegister
    {
        /// <summary>
        /// Maps full names to types; when two assemblies hold the same full name, the first one
        /// scanned is kept.
        /// </summary>
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        /// <summary>
        /// Maps old class names to current node types; a later node claiming the same old name
        /// replaces the earlier entry.
        /// </summary>
        private static readonly Dictionary<string, Type> typesByOldName = new Dictionary<string, Type>();
        /// <summary>
        /// Also caches null for types without the attribute, so a repeat lookup skips reflection
        /// either way.
        /// </summary>
        private static readonly Dictionary<Type, ScriptNodeAttribute> nodeAttributes = new Dictionary<Type, ScriptNodeAttribute>();

        static ScriptTypeRegister()
        {
            List<Type> initializers = new List<Type>();
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                // Types emitted at run time are not in the tables; FindType reaches them only
                // through its Type.GetType fallback.
                if (assemblies[i].IsDynamic) continue;
                Type[] types = ReflectionHelper.GetAssemblyTypes(assemblies[i]);
                for (int j = 0; j < types.Length; j++)
                {
                    Type type = types[j];
                    // A type whose FullName is null cannot be used as a key and is left out.
                    if (type.FullName == null) continue;
                    if (!typesByName.ContainsKey(type.FullName)) typesByName.Add(type.FullName, type);

                    if (typeof(ScriptNode).IsAssignableFrom(type))
                    {
                        ScriptNodeAttribute attribute = type.GetCustomAttribute<ScriptNodeAttribute>(false);
                        if (attribute != null && !string.IsNullOrEmpty(attribute.OldClassFullName))
                            typesByOldName[attribute.OldClassFullName] = type;
                    }
                    // Initializers are only collected here and run after the scan, so all tables
                    // are full before any of them executes.
                    if (type.IsDefined(typeof(InitializeWithScriptAttribute), false)) initializers.Add(type);
                }
            }

            for (int i = 0; i < initializers.Count; i++)
            {
                // Each initializer has its own try, so one that throws is logged and the rest
                // still run.
                try
                {
                    RuntimeHelpers.RunClassConstructor(initializers[i].TypeHandle);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>The type with this full name; a node class renamed since keeps being found by its old name.</summary>
        public static Type FindType(string typeName, bool allowEditorTypes = false)
        {
            // Null or empty names give null.
            if (string.IsNullOrEmpty(typeName)) return null;
            Type type;
            if (typesByName.TryGetValue(typeName, out type)) return type;
            // Old names are tried after current names, so a class that currently has the name wins
            // over a renamed node.
            if (typesByOldName.TryGetValue(typeName, out type)) return type;
            // Example: "A.B[][]" recurses on "A.B[]", then on "A.B"; each level wraps the result
            // with MakeArrayType, giving a jagged array, or null if the element type is not found.
            if (typeName.EndsWith("[]"))
            {
                type = FindType(typeName.Substring(0, typeName.Length - 2), allowEditorTypes);
                return type != null ? type.MakeArrayType() : null;
            }
            // Handles names the tables lack, such as assembly-qualified ones; it returns null
            // instead of throwing when nothing matches.
            return Type.GetType(typeName, false);
        }

        public static ScriptNodeAttribute GetNodeAttribute(Type nodeType)
        {
            ScriptNodeAttribute attribute;
            lock (nodeAttributes)
            {
                if (!nodeAttributes.TryGetValue(nodeType, out attribute))
                {
                    attribute = nodeType.GetCustomAttribute<ScriptNodeAttribute>(false);
                    // A missing attribute is stored as null too.
                    nodeAttributes.Add(nodeType, attribute);
                }
            }
            return attribute;
        }

        public static ScriptNode.NodeFlags GetNodeFlags(Type nodeType)
        {
            ScriptNodeAttribute attribute = GetNodeAttribute(nodeType);
            // A type without the attribute counts as having no flags.
            return attribute != null ? attribute.Flags : ScriptNode.NodeFlags.None;
        }
    }
}
