/*
 * A read-only contract exposing a holder's Script, Guid, TextAsset, active flag and instance name,
 * plus two methods.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    public interface IScriptHolder
    {
        bool ScriptActive { get; }
        Guid ScriptGuid { get; }
        Script Script { get; }
        TextAsset ScriptAsset { get; }
        string InstanceName { get; }

        Script GetTempScript();
        void MarkShouldContinue();
    }
}
