/*
 * Builds a registry of global variables by scanning the loaded assemblies for non-abstract classes
 * whose direct base is a closed GlobalScriptVariable<T>, and creates one instance of each.
 * Instances are kept in discovery order in an array and keyed by Name in a dictionary. The query
 * methods filter the array by runtime type, by InputType, or additionally by writability. Each Get
 * method has a Has twin that stops at the first match, and Find looks names up in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
    public static class GlobalVariables
    {
        /// <summary>
        /// Instances in the order assemblies and their types were enumerated; the GetWith and
        /// HasWith methods scan it linearly.
        /// </summary>
        private static IScriptVariable[] variables;
        /// <summary>
        /// Keyed by each instance's Name; only the two Find overloads use it.
        /// </summary>
        private static Dictionary<string, IScriptVariable> variablesByName;

        public static int VariableCount
        {
            get { return variables.Length; }
        }

        public static IEnumerable<IScriptVariable> Variables
        {
            get { return variables; }
        }

        /// <summary>
        /// Runs once, before the first member access, so only assemblies already loaded at that
        /// moment are scanned.
        /// </summary>
        static GlobalVariables()
        {
            variables = null;
            variablesByName = null;
            CollectVariables();
        }

        private static void CollectVariables()
        {
            List<IScriptVariable> variablesList = new List<IScriptVariable>();
            variablesByName = new Dictionary<string, IScriptVariable>();

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                Assembly assembly = assemblies[i];
                try
                {
                    Type[] types = ReflectionHelper.GetAssemblyTypes(assembly);
                    for (int j = 0; j < types.Length; j++)
                    {
                        Type type = types[j];
                        // Only the direct base is examined, so a class deriving from another
                        // GlobalScriptVariable subclass is not registered.
                        if (!type.IsAbstract && type.BaseType !=null && type.BaseType.IsGenericType)
                        {
                            Type genericDef = type.BaseType.GetGenericTypeDefinition();
                            // Comparing against the generic definition matches any closed form,
                            // e.g. GlobalScriptVariable<float> and GlobalScriptVariable<int>
                            // alike.
                            if (genericDef.TypeHandle.Equals(typeof(GlobalScriptVariable<>).TypeHandle))
                            {
                                // Passing true lets Activator use the private parameterless
                                // constructors the variable classes declare.
                                IScriptVariable variableInstance = Activator.CreateInstance(type, true) as IScriptVariable;
                                variablesList.Add(variableInstance);
                                // A duplicate Name makes Dictionary.Add throw after the list
                                // already holds the instance; the catch below then logs and skips
                                // the rest of that assembly's types.
                                variablesByName.Add(variableInstance.Name, variableInstance);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Unable to collect types in assembly: " + assembly.FullName);
                    Debug.LogException(e);
                }
            }

            variables = variablesList.ToArray();
        }

        public static IEnumerable<IScriptVariable> GetWithType(Type variableType)
        {
            // Results are produced lazily. Passing GlobalScriptVariable<float> yields float
            // variables such as MathPIVariable but not TimeFrameCountGlobalVariable, whose base is
            // GlobalScriptVariable<int>. An interface type yields every variable whichever
            // interface it is, and any other type yields nothing.
            if (variableType.IsGenericType)
            {
                for (int i = 0; i < variables.Length; i++)
                {
                    Type type = variables[i].GetType();
                    if (type == variableType || type.IsSubclassOf(variableType))
                    {
                        yield return variables[i];
                    }
                }
            }
            else if (variableType.IsInterface)
            {
                for (int i = 0; i < variables.Length; i++)
                {
                    yield return variables[i];
                }
            }
        }

        public static IEnumerable<IScriptVariable> GetWithInput(Type inputType)
        {
            for (int i = 0; i < variables.Length; i++)
            {
                // IsAssignableFrom also accepts base types and interfaces of InputType, so asking
                // for object matches any variable with a non-null InputType.
                if (variables[i].InputType == inputType || inputType.IsAssignableFrom(variables[i].InputType))
                {
                    yield return variables[i];
                }
            }
        }

        public static IEnumerable<IScriptVariable> GetWithOutput(Type inputType)
        {
            for (int i = 0; i < variables.Length; i++)
            {
                // Same match as GetWithInput, but read-only variables are excluded, so
                // TimeScaleGlobalVariable, which overrides IsReadOnly to false, can appear.
                if (!variables[i].IsReadOnly && (variables[i].InputType == inputType || inputType.IsAssignableFrom(variables[i].InputType)))
                {
                    yield return variables[i];
                }
            }
        }

        /// <summary>
        /// Mirrors GetWithType but stops at the first match; for an interface it is true whenever
        /// any variable was collected.
        /// </summary>
        public static bool HasWithType(Type variableType)
        {
            if (variableType.IsGenericType)
            {
                for (int i = 0; i < variables.Length; i++)
                {
                    Type type = variables[i].GetType();
                    if (type == variableType || type.IsSubclassOf(variableType))
                    {
                        return true;
                    }
                }
            }
            else if (variableType.IsInterface)
            {
                return variables.Length > 0;
            }
            else
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Boolean twin of GetWithInput, returning at the first match.
        /// </summary>
        public static bool HasWithInput(Type inputType)
        {
            for (int i = 0; i < variables.Length; i++)
            {
                if (variables[i].InputType == inputType || inputType.IsAssignableFrom(variables[i].InputType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Boolean twin of GetWithOutput, with the same read-only exclusion.
        /// </summary>
        public static bool HasWithOutput(Type inputType)
        {
            for (int i = 0; i < variables.Length; i++)
            {
                if (!variables[i].IsReadOnly && (variables[i].InputType == inputType || inputType.IsAssignableFrom(variables[i].InputType)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for an unknown name; a null name makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static IScriptVariable Find(string variableName)
        {
            IScriptVariable value;
            if (variablesByName.TryGetValue(variableName, out value))
                return value;

            return null;
        }

        /// <summary>
        /// Returns null when the name is unknown or the instance is not a
        /// GlobalScriptVariable&lt;T&gt;, e.g. Find&lt;int&gt; on a float variable.
        /// </summary>
        public static GlobalScriptVariable<T> Find<T>(string variableName)
        {
            IScriptVariable value;
            if (variablesByName.TryGetValue(variableName, out value))
                return value as GlobalScriptVariable<T>;

            return null;
        }
    }
}
