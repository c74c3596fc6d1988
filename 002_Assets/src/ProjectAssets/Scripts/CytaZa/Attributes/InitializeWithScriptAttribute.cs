using System;
using UnityEngine;


namespace CytaZa
{
    /// <summary>
    /// Marks a class to be initialized together with the script.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InitializeWithScriptAttribute : Attribute
    {
        public InitializeWithScriptAttribute() {}
    }
}
