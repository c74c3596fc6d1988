/*
 * Holds named values for scripts. ScriptVariable<T> stores one typed value together with its place
 * in a path hierarchy and its owning library. GlobalScriptVariable<T> reports itself as read-only
 * and global, and copying hands back the same instance. UnknownScriptVariable keeps an unresolved
 * variable's type name and value text as object. Values pass in and out as object through GetValue
 * and SetValue, and CreateCopy gives a library its own instance.
 */
using System;

namespace CytaZa
{
    /// <summary>A typed variable of a library (or of a stage, when local).</summary>
    public class ScriptVariable<T> : IScriptVariable
    {
        private string name;
        private string niceName;
        private string path;
        private string tooltip;
        private readonly bool isLocal;
        private bool isPublic = true;
        private ScriptLibrary library;
        private T value;

        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// Falls back to the name while unset; assigning null restores that fallback.
        /// </summary>
        public string NiceName { get { return niceName ?? name; } set { niceName = value; } }
        public string Path { get { return path; } set { path = value; } }
        /// <summary>
        /// Example: path "Enemies/Boss" and name "hp" give "Enemies/Boss/hp"; a null or empty path
        /// gives just "hp".
        /// </summary>
        public string FullPath { get { return !string.IsNullOrEmpty(path) ? path + "/" + name : name; } }
        public string TooltipText { get { return tooltip; } set { tooltip = value; } }

        public virtual bool IsGlobal { get { return false; } }
        public bool IsLocal { get { return isLocal; } }
        public virtual bool IsReadOnly { get { return false; } }
        public bool IsPublic { get { return isPublic; } set { isPublic = value; } }
        /// <summary>
        /// A global is never private; any other variable is private only once IsPublic is cleared.
        /// </summary>
        public bool IsPrivate { get { return !IsGlobal && !isPublic; } }

        public ScriptLibrary Library { get { return library; } set { library = value; } }
        /// <summary>
        /// Example: library "Main" and name "hp" give "Main.hp"; with no library, just "hp".
        /// </summary>
        public string LibraryPath { get { return library != null ? library.Name + "." + name : name; } }

        /// <summary>
        /// Virtual so UnknownScriptVariable can report the type of the port it is bound to instead
        /// of object.
        /// </summary>
        public virtual Type InputType { get { return typeof(T); } }

        public string HierarchyText { get { return NiceName; } }
        public string HierarchyPath { get { return path; } }
        public string HierarchyTooltip { get { return tooltip; } }

        public virtual T Value { get { return value; } set { this.value = value; } }

        public ScriptVariable(string name, string path, bool isLocal)
        {
            this.name = name;
            this.path = path;
            this.isLocal = isLocal;
        }

        public void MoveInHierarchy(string newPath)
        {
            // An empty path is stored as null, so HierarchyPath reports both cases the same way.
            path = string.IsNullOrEmpty(newPath) ? null : newPath;
        }

        public object GetValue()
        {
            return Value;
        }

        public virtual void SetValue(object value)
        {
            // Checks run in order: an exact T is stored as is, null becomes default(T), anything
            // else is converted. Example: an int 3 put into a float variable becomes 3f. A string
            // "abc" put into an int variable makes ChangeType throw, and the value resets to 0.
            // Every branch assigns through Value, so an override of Value sees each store.
            if (value is T) Value = (T)value;
            else if (value == null) Value = default(T);
            else
            {
                try { Value = (T)Convert.ChangeType(value, typeof(T)); }
                catch (Exception) { Value = default(T); }
            }
        }

        public string GetValueString()
        {
            return ScriptUtility.GetValueString(Value);
        }

        public virtual IScriptVariable CreateCopy(ScriptLibrary library)
        {
            // The clone keeps name, path, flags and locality. Only the library is repointed, and
            // the value goes through ScriptUtility.CopyVariableValueIfNecessary instead of staying
            // the field shared with the original.
            ScriptVariable<T> copy = (ScriptVariable<T>)MemberwiseClone();
            copy.library = library;
            copy.value = (T)ScriptUtility.CopyVariableValueIfNecessary(value);
            return copy;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>A variable shared by every script, such as Time.time; one instance of each exists.</summary>
    public abstract class GlobalScriptVariable<T> : ScriptVariable<T>
    {
        public override bool IsGlobal { get { return true; } }
        public override bool IsReadOnly { get { return true; } }

        /// <summary>
        /// Globals have no path and are never local.
        /// </summary>
        protected GlobalScriptVariable(string name) : base(name, null, false)
        {
        }

        public override IScriptVariable CreateCopy(ScriptLibrary library)
        {
            // Every library gets this same instance, and its Library property is left untouched.
            return this;
        }
    }

    /// <summary>A variable whose type is not found; it keeps its type name and value text, and takes the type of the port it is bound to.</summary>
    public sealed class UnknownScriptVariable : ScriptVariable<object>
    {
        /// <summary>
        /// Stays object until ChangeInputType binds it to a port type; the stored value is still
        /// held as object.
        /// </summary>
        private Type inputType = typeof(object);
        private readonly string typeName;
        private readonly string valueText;

        public override Type InputType { get { return inputType; } }
        internal string TypeName { get { return typeName; } }
        internal string ValueText { get { return valueText; } }

        internal UnknownScriptVariable(string name, string path, bool isLocal, string typeName, string valueText) : base(name, path, isLocal)
        {
            this.typeName = typeName;
            this.valueText = valueText;
        }

        public void ChangeInputType(Type newType)
        {
            // A null type is ignored, so the last bound type remains.
            if (newType != null) inputType = newType;
        }
    }
}
