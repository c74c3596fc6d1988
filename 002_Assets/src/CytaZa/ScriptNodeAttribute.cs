using System;

namespace CytaZa
{
    /// <summary>Marks a class as a script node and says where it is listed and what it does.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ScriptNodeAttribute : Attribute
    {
        private readonly string nodePath;
        private readonly string nodeDesc;

        public string NodePath { get { return nodePath; } }
        public string NodeDesc { get { return nodeDesc; } }
        public string UnityDocsFunction { get; set; }
        public string MicrosoftDocsFunction { get; set; }
        public ScriptNode.NodeFlags Flags { get; set; }
        public bool AllowInFunctions { get; set; } = true;
        public bool AllowInStages { get; set; } = true;
        /// <summary>The full name the class had before, as old scripts still name it.</summary>
        public string OldClassFullName { get; set; }

        public ScriptNodeAttribute(string nodePath, string nodeDesc)
        {
            this.nodePath = nodePath;
            this.nodeDesc = nodeDesc;
        }
    }
}
