using System;
using UnityEngine;


namespace CytaZa
{
    /// <summary>
    /// Use this attribute to filter what types should be shown in the inspector drop down.
    /// Currently only supports certain types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TypeFilterAttribute : Attribute
    {
        // Type must be an enum
        private bool onlyEnums = false;

        // Type must have this as a subclass
        private Type subclassOfType = null;

        // subclassOfType can also be included
        private bool includeSubclassType = false;

        // Types that repesent arrays are allowed
        private bool allowArrayTypes = true;

        /// <summary>
        /// True means only showing enums.
        /// </summary>
        public bool OnlyEnums
        {
            get { return onlyEnums; }
            set { onlyEnums = value; }
        }


        public Type SubclassType
        {
            get { return subclassOfType; }
            set { subclassOfType = value; }
        }

        public bool IncludeSubclassType
        {
            get { return includeSubclassType; }
            set { includeSubclassType = value; }
        }

        public bool AllowArrayTypes
        {
            get { return allowArrayTypes; }
            set { allowArrayTypes = value; }
        }


        public TypeFilterAttribute() {}


        /// <summary>
        /// True if a type matches the filters set in this instance of the attribute.
        /// </summary>
        public bool TypeMatch(Type type)
        {
            if (onlyEnums)
            {
                // Not an enum, always false (other filters don't matter since they can't be enums anyway)
                if (!type.IsEnum)
                    return false;
            }

            if (subclassOfType != null)
            {
                // Either type is a subclass of this, or we include the actual subclass type
                if (!type.IsSubclassOf(subclassOfType))
                {
                    if (!includeSubclassType)
                        return false;
                    
                    if (!type.TypeHandle.Equals(subclassOfType.TypeHandle))
                        return false;
                }
            }
            
            return true;
        }
    }
}
