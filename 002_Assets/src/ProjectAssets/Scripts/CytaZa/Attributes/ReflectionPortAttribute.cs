using System;
using UnityEngine;
using System.Reflection;


namespace CytaZa
{
    /// <summary>
    /// Use to designate a field to be auto created in a ScriptNode by ReflectionNode
    /// when selecting a node with a ReflectionPath that matches the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReflectionPortAttribute : Attribute
    {
        private readonly ReflectionPortTypes portType;
        private readonly BindingFlags bindingFlags;
        private readonly bool readAccess;
        private readonly bool writeAccess;

        /// <summary>
        /// The ReflectionPortType defines whether this is an Input or Output port.
        /// </summary>
        public ReflectionPortTypes PortType { get { return portType; } }

        /// <summary>
        /// When getting the value of a port it will use the binding flags set for the object.
        /// Ie. public, private, instance, static, etc.
        /// </summary>
        public BindingFlags BindingFlags { get { return bindingFlags; } }

        /// <summary>
        /// If the object is readable.
        /// </summary>
        public bool ReadAccess { get { return readAccess; } }

        /// <summary>
        /// If the object can be written to.
        /// </summary>
        public bool WriteAccess { get { return writeAccess; } }


        /// <summary>
        /// Constructs the attribute with read access and without write access.
        /// </summary>
        public ReflectionPortAttribute(ReflectionPortTypes portType, BindingFlags bindingFlags)
        {
            this.portType = portType;
            this.bindingFlags = bindingFlags;

            // Keeps with previous default implementation
            readAccess = true;
            writeAccess = false;
        }

        /// <summary>
        /// You can supply separate read and write access with this constructor.
        /// </summary>
        public ReflectionPortAttribute(ReflectionPortTypes portType, BindingFlags bindingFlags, bool readAccess, bool writeAccess)
        {
            this.portType = portType;
            this.bindingFlags = bindingFlags;
            this.readAccess = readAccess;
            this.writeAccess = writeAccess;
        }
    }
}
