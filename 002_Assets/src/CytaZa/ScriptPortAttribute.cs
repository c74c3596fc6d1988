/*
 * Declares the attribute that tags a node's fields as ports, with a name and description fixed
 * when the attribute is built and a visibility switch.
 */
using System;

namespace CytaZa
{
    /// <summary>Marks a field of a node as one of its ports.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ScriptPortAttribute : Attribute
    {
        private readonly string name;
        private readonly string description;

        public string Name { get { return name; } }
        public string Description { get { return description; } }
        /// <summary>
        /// Set as a named argument in the attribute; when it is left out, the port is shown.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        public ScriptPortAttribute(string name, string description)
        {
            this.name = name;
            this.description = description;
        }
    }
}
