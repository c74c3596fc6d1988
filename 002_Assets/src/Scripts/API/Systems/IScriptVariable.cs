using System;

namespace CytaZa
{
    public interface IScriptVariable : IHierarchyItem
    {
        string Name { get; set; }
        string NiceName { get; set; }
        string Path { get; set; }
        string FullPath { get; }
        string TooltipText { get; set; }

        bool IsGlobal { get; }
        bool IsLocal { get; }
        bool IsReadOnly { get; }
        //Is public if local and visible in hierarchic view, or can be used by non-owner holder if global
        bool IsPublic { get; set; }
        //Is private if local and only visible to owner holder, always false if global
        bool IsPrivate { get; }

        ScriptLibrary Library { get; set; }
        string LibraryPath { get; }

        Type InputType { get; }

        object GetValue();
        void SetValue(object value);
        string GetValueString();
        IScriptVariable CreateCopy(ScriptLibrary library);
    }
}
