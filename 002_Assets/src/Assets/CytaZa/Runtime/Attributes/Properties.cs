/*
 * Defines an attribute allowed only on fields, holding an optional custom name and value object,
 * both null by default; ScriptPortCollector.CollectPorts stores the first instance it finds in
 * PortField.propAttribute.
 */
using System;

namespace CytaZa
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ScriptPropertyAttribute : Attribute
    {
        private string customName = null;
        public string CustomName
        {
            get { return customName; }
            set { customName = value; }
        }

        private object dontSerializeWhenValue = null;
        public object DontSerializeWhenValue
        {
            get { return dontSerializeWhenValue; }
            set { dontSerializeWhenValue = value; }
        }
        
        public ScriptPropertyAttribute()
        { }
    }
}
