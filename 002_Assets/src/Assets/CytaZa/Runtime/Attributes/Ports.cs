using System;
using System.Collections.Generic;
using System.Reflection;

namespace CytaZa
{
    public static class ScriptPortCollector
    {
        public class PortField
        {
            // Reflected 'Field' object (i.e. the port field), which may be serialized
            public readonly FieldInfo fieldInfo;

            // Specific 'ScriptPortAttribute' added to the port field, or null if it doesn't have any.
            public readonly ScriptPortAttribute portAttribute;

            // Specific 'ScriptPropertyAttribute' added to the port field, or null if it doesn't have any.
            public readonly ScriptPropertyAttribute propAttribute;

            internal PortField(FieldInfo fieldInfo, ScriptPortAttribute portAttribute, ScriptPropertyAttribute propAttribute)
            {
                this.fieldInfo = fieldInfo;
                this.portAttribute = portAttribute;
                this.propAttribute = propAttribute;
            }
        }

        // Cache fields for each type to skip looking them up every time
        private static Dictionary<RuntimeTypeHandle, PortField[]> cachedFields = new Dictionary<RuntimeTypeHandle, PortField[]>();

        // Collects all port and/or property fields, including all of the custom specified data.
        public static PortField[] CollectPorts(Type nodeType)
        {
            PortField[] fields;

            // Return cached values on later lookups
            if (cachedFields.TryGetValue(nodeType.TypeHandle, out fields))
                return fields;

            List<PortField> portFields = new List<PortField>();

            // Include inherited ports & properties first
            Type baseType = nodeType.BaseType;
            bool includedBaseAttributes = false;

            if (baseType != typeof(object))
            {
                PortField[] basePorts = CollectPorts(baseType);
                if (basePorts != null && basePorts.Length > 0)
                {
                    portFields.AddRange(basePorts);
                    includedBaseAttributes = true;
                }
            }

            FieldInfo[] reflectedFields = nodeType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            // Only add it if it doesn't already exist from a base class (i.e. ignore overrides)
            for (int i = 0; i < reflectedFields.Length; i++)
            {
                FieldInfo fieldInfo = reflectedFields[i];
                object[] portAttributes = fieldInfo.GetCustomAttributes(typeof(ScriptPortAttribute), true);
                object[] propAttributes = fieldInfo.GetCustomAttributes(typeof(ScriptPropertyAttribute), true);

                if (portAttributes.Length == 0 && propAttributes.Length == 0)
                    continue;

                bool duplicate = false;

                if (includedBaseAttributes)
                {
                    for (int j = 0; j < portFields.Count; j++)
                    {
                        FieldInfo otherFieldInfo = portFields[j].fieldInfo;

                        if (otherFieldInfo.DeclaringType == fieldInfo.DeclaringType && string.Equals(otherFieldInfo.Name, fieldInfo.Name))
                        {
                            duplicate = true;
                            break;
                        }
                    }
                }

                if (!duplicate)
                {
                    ScriptPortAttribute portAttribute = portAttributes.Length > 0 ? portAttributes[0] as ScriptPortAttribute : null;
                    ScriptPropertyAttribute propAttribute = propAttributes.Length > 0 ? propAttributes[0] as ScriptPropertyAttribute : null;

                    portFields.Add(new PortField(fieldInfo, portAttribute, propAttribute));
                }
            }

            fields = portFields.ToArray();
            cachedFields.Add(nodeType.TypeHandle, fields);

            return fields;
        }
    }
}
