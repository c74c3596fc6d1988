using System;

namespace CytaZa
{
    public static class TypeExtensions
    {
        /// <summary>The value a field of the type holds before it is set: null, or the value type's zero.</summary>
        public static object GetDefaultValue(this Type type)
        {
            return type != null && type.IsValueType && !type.ContainsGenericParameters ? Activator.CreateInstance(type) : null;
        }
    }
}
