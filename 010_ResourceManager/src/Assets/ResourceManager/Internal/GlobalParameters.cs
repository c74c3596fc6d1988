using System;
using System.Collections.Generic;

namespace ResourceManager
{
    /// <summary>
    /// Handles global parameters used to replace strings in your asset importer settings.
    /// It's possible to replace text of a path, bundle ID or tag contained between { and } 
    /// characters with the value of a parameter. The parameter will be queried at the time
    /// that the value is read, which allows the parameters to be changed during run-time.
    /// If the parameter value is empty or the parameter can't be found, no replacement will
    /// occur.
    /// </summary>
    public static class GlobalParameters
    {
        /// <summary>
        /// Helper class used to store parameter values.
        /// </summary>
        private class Parameter
        {
            /// <summary>
            /// Gets or sets the parameter value.
            /// </summary>
            /// <value>
            /// The parameter value.
            /// </value>
            public string Value
            {
                get { return value; }
                set 
                { 
                    this.value = value ?? string.Empty;
                    if (!string.IsNullOrEmpty(value))
                    {
                        values = value.Split(new char[] { SplitChar }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    else
                    {
                        values = EmptyStringArray;
                    }
                }
            }

            /// <summary>
            /// Gets or sets the multiple parameter values.
            /// </summary>
            /// <value>
            /// The multiple parameter values.
            /// </value>
            public string[] Values
            {
                get { return values; }
                set 
                { 
                    values = value ?? EmptyStringArray;
                    if (value != null)
                    {
                        this.value = string.Join(SplitString, value);
                    }
                    else
                    {
                        this.value = string.Empty;
                    }
                }
            }
            
            private string value = string.Empty;
            private string[] values = EmptyStringArray;
        }

        internal const char SplitChar = ';';
        private const string SplitString = ";";
        private const char ParameterPrefixChar = '{';
        private const char ParameterPostfixChar = '}';

        private static Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

        /// <summary>
        /// Gets the number of parameters that are registered.
        /// </summary>
        /// <value>
        /// The number of parameters that are registered.
        /// </value>
        public static int ParameterCount
        {
            get { return parameters.Count; }
        }

        /// <summary>
        /// Gets an enumerable collection of all the registered parameter keys.
        /// </summary>
        /// <value>
        /// The enumerable collection of registered parameter keys.
        /// </value>
        public static IEnumerable<string> ParameterKeys
        {
            get { return parameters.Keys; }
        }

        /// <summary>
        /// Clears all registered parameters.
        /// </summary>
        public static void Clear()
        {
            parameters.Clear();
        }

        /// <summary>
        /// Determines whether a parameter with the given key has been registered.
        /// </summary>
        /// <param name="key">The key identifying a parameter.</param>
        /// <returns>
        ///   <c>true</c> if has registered a parameter with the given key; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsKey(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            return parameters.ContainsKey(key);
        }

        /// <summary>
        /// Removes the parameter with the given key.
        /// </summary>
        /// <param name="key">The key identifying a parameter to remove.</param>
        /// <returns>
        ///   <c>true</c> if a parameter was removed; otherwise, <c>false</c>.
        /// </returns>
        public static bool Remove(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            return parameters.Remove(key);
        }

        /// <summary>
        /// Gets the single parameter value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The parameter value or <c>null</c> if a parameter with the key does not exist</returns>
        public static string Get(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            Parameter parameter;
            if (parameters.TryGetValue(key, out parameter))
            {
                return parameter.Value;
            }

            return null;
        }

        private static readonly string[] EmptyStringArray = new string[0];

        /// <summary>
        /// Gets the multiple parameter values.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The array of values or <c>null</c> if a parameter with the key does not exist.</returns>
        public static string[] GetValues(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            Parameter parameter;
            if (parameters.TryGetValue(key, out parameter))
            {
                return parameter.Values;
            }

            return null;
        }

        /// <summary>
        /// Gets the expanded value of a parameter. This will replace the parameter value with
        /// another parameter value if it matches a registered parameter, recursively, and return the final value.
        /// </summary>
        /// <param name="key">The key identifying a parameter to get the value of.</param>
        /// <returns>The expanded parameter value.</returns>
        public static string GetExpanded(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            string text = Get(key);
            if (text == null)
            {
                return null;
            }

            string parameterName;
            if (GetGlobalParameterFromText(text, out parameterName))
            {
                return GetExpanded(parameterName);
            }

            return text;
        }

        /// <summary>
        /// Gets the expanded values of a parameter. This will replace all values of the parameter
        /// that match the form {OtherParameter} with the recursively expanded values of that {OtherParameter}.
        /// The result is a list of all distinct expanded values of the parameter.
        /// </summary>
        /// <param name="key">The key identifying a parameter to get expanded values of.</param>
        /// <param name="expandedValues">A list to hold the expanded values.</param>
        public static void GetExpandedValues (string key, List<string> expandedValues)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (expandedValues == null)
            {
                throw new ArgumentNullException("expandedValues");
            }

            string[] values = GetValues(key);
            if (values == null)
            {
                return;
            }

            string parameterName;
            for (int i = 0; i < values.Length; i++)
            {
                if (GetGlobalParameterFromText(values[i], out parameterName))
                {
                    GetExpandedValues(parameterName, expandedValues);
                }
                else if (!expandedValues.Contains(values[i]))
                {
                    expandedValues.Add(values[i]);
                }
            }
        }

        /// <summary>
        /// Gets the expanded values of a parameter. This will replace all values of the parameter
        /// that match the form {OtherParameter} with the recursively expanded values of that {OtherParameter}.
        /// The result is an array of all distinct expanded values of the parameter.
        /// </summary>
        /// <param name="key">The key identifying a parameter to get expanded values of.</param>
        /// <returns>An array of the expanded values.</returns>
        public static string[] GetExpandedValues(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            string[] values = GetValues(key);
            if (values == null)
            {
                return null;
            }

            List<string> expandedValues = new List<string>(values.Length * 2);
            GetExpandedValues(key, expandedValues);
            return expandedValues.ToArray();
        }

        /// <summary>
        /// Sets a single value for a parameter identified by the given key. If the parameter
        /// doesn't exist it will be registered.
        /// </summary>
        /// <param name="key">The key identifying a parameter.</param>
        /// <param name="value">The value to set.</param>
        public static void SetValue(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            Parameter parameter;
            if (!parameters.TryGetValue(key, out parameter))
            {
                parameter = new Parameter();
                parameters.Add(key, parameter);
            }

            parameter.Value = value;
        }

        /// <summary>
        /// Sets multiple values for a parameter identified by a given key. If the parameter
        /// doesn't exist it will be registered.
        /// </summary>
        /// <param name="key">The key identifying a parameter.</param>
        /// <param name="values">The values to set.</param>
        public static void SetValues(string key, string[] values)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            key = key.ToLower();
            Parameter parameter;
            if (!parameters.TryGetValue(key, out parameter))
            {
                parameter = new Parameter();
                parameters.Add(key, parameter);
            }

            parameter.Values = values;
        }

        /// <summary>
        /// Gets the name of a global parameter from a given text value. Returning true
        /// if the text is a valid parameter format. This will also return false for invalid formatted
        /// text strings.
        /// </summary>
        /// <param name="text">The text value to extract the parameter name from</param>
        /// <param name="parameterName">The extracted parameter name from the text.</param>
        /// <returns><c>true</c> if the text is in the form {ParameterName}; otherwise, <c>false</c>.</returns>
        public static bool GetGlobalParameterFromText (string text, out string parameterName)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (text.Length > 2 
                && text[0] == ParameterPrefixChar
                && text[text.Length - 1] == ParameterPostfixChar)
            {
                parameterName = text.Substring(1, text.Length - 2);
                return true;
            }

            parameterName = null;
            return false;
        }
    }
}
