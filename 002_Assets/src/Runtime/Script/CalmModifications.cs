/*
 * Keeps registries of loaded script libraries and scripts, and routes change notifications about
 * functions and variables to them. A function or variable that belongs to a script is reported
 * only to that script. Otherwise every registered library is told first, then the loadAllScripts
 * hook runs if it is set, and then every registered script is told. Entries are added explicitly
 * and are removed either explicitly or when the object raises Disposed, and each list goes back to
 * null once it is empty. Modification and reimport events are also forwarded to optional delegates
 * that outside code assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
    public static class ScriptModifications
    {
        /// <summary>
        /// Null until the first AddLoadedLibrary call, and set back to null when the last entry is
        /// removed, so every reader checks for null before looping.
        /// </summary>
        static List<ScriptLibrary> loadedLibraries = null;
        /// <summary>
        /// Follows the same null-when-empty rule as loadedLibraries, driven by AddLoadedScript and
        /// RemoveLoadedScript.
        /// </summary>
        static List<Script> loadedScripts = null;

        internal delegate void ScriptDelegate(Script script);

        /// <summary>
        /// Optional handlers that OnModified and ReimportedScript invoke only when they are set.
        /// </summary>
        internal static ScriptDelegate onScriptModified = null;
        internal static ScriptDelegate onScriptReimported = null;
        internal delegate void LibraryDelegate(ScriptLibrary library);

        internal static LibraryDelegate onLibraryModified = null;
        internal static LibraryDelegate onLibraryReimported = null;




        // ------------------------  IMPLEMENTATION ------------------------- //



        internal delegate void LoadAllScriptsDelegate();
        /// <summary>
        /// Hook that MakeSureScriptsAreLoaded runs before each broadcast to loadedScripts; if it is
        /// left null, those broadcasts reach only the scripts already registered.
        /// </summary>
        internal static LoadAllScriptsDelegate loadAllScripts = null;

        /// <summary>
        /// Adds without a duplicate check. A library added twice appears twice in the list and has
        /// two Disposed subscriptions, so it receives each broadcast twice until it has been
        /// removed twice.
        /// </summary>
        internal static void AddLoadedLibrary(ScriptLibrary library)
        {
            if (loadedLibraries == null)
                loadedLibraries = new List<ScriptLibrary>();

            loadedLibraries.Add(library);
            // This subscription lets disposal remove the library from the registry through
            // Library_Disposed, without the owner calling RemoveLoadedLibrary.
            library.Disposed += Library_Disposed;
        }

        /// <summary>
        /// Does nothing when no list exists. For a library that is not in the list, unsubscribing a
        /// handler that was never added has no effect.
        /// </summary>
        internal static void RemoveLoadedLibrary(ScriptLibrary library)
        {
            if(loadedLibraries != null)
            {
                loadedLibraries.Remove(library);
                library.Disposed -= Library_Disposed;

                // Resetting the empty list to null restores the state that AddLoadedLibrary
                // expects, and lets the null checks elsewhere act as the emptiness test.
                if (loadedLibraries.Count == 0)
                {
                    loadedLibraries = null;
                }
            }
        }

        /// <summary>
        /// Mirrors AddLoadedLibrary for scripts, and likewise has no duplicate check.
        /// </summary>
        internal static void AddLoadedScript(Script script)
        {
            if (loadedScripts == null)
                loadedScripts = new List<Script>();

            loadedScripts.Add(script);
            script.Disposed += Script_Disposed;
        }

        internal static void RemoveLoadedScript(Script script)
        {
            if (loadedScripts != null)
            {
                loadedScripts.Remove(script);
                script.Disposed -= Script_Disposed;

                if (loadedScripts.Count == 0)
                {
                    loadedScripts = null;
                }
            }
        }

        /// <summary>
        /// Reached through the Disposed event; it goes through the normal removal path so that the
        /// handler is unsubscribed as well.
        /// </summary>
        static void Library_Disposed(ScriptLibrary library)
        {
            RemoveLoadedLibrary(library);
        }

        static void Script_Disposed(Script script)
        {
            RemoveLoadedScript(script);
        }

        internal static void OnModified(Script script)
        {
            if (onScriptModified != null)
            {
                onScriptModified(script);
            }
        }

        internal static void OnModified(ScriptLibrary library)
        {
            if (onLibraryModified != null)
            {
                onLibraryModified(library);
            }
        }

        /// <summary>
        /// Logs any exception from the hook instead of rethrowing it, so a failing load does not
        /// stop the broadcast that called it, and the scripts already registered are still
        /// notified.
        /// </summary>
        static void MakeSureScriptsAreLoaded()
        {
            if (loadAllScripts != null)
            {
                try
                {
                    loadAllScripts();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// A function owned by a script goes only to that script. Otherwise it goes to all
        /// libraries and then, after the load hook, to all scripts. RenamedFunction and
        /// RemoveFunction follow the same order.
        /// </summary>
        internal static void UpdatedFunction(ScriptFunction function)
        {
            if (function.Script != null)
            {
                function.Script.OnFunctionChanged(function);
            }
            else
            {
                if (loadedLibraries != null)
                {
                    for (int i = 0; i < loadedLibraries.Count; i++)
                    {
                        loadedLibraries[i].OnFunctionChanged(function);
                    }
                }

                // Runs between the two loops, so only the script broadcast sees anything the hook
                // registers.
                MakeSureScriptsAreLoaded();

                if (loadedScripts != null)
                {
                    for (int i = 0; i < loadedScripts.Count; i++)
                    {
                        loadedScripts[i].OnFunctionChanged(function);
                    }
                }
            }
        }

        internal static void RenamedFunction(ScriptFunction function)
        {
            if (function.Script != null)
            {
                function.Script.OnRenamedFunction(function);
            }
            else
            {
                if (loadedLibraries != null)
                {
                    for (int i = 0; i < loadedLibraries.Count; i++)
                    {
                        loadedLibraries[i].OnRenamedFunction(function);
                    }
                }

                MakeSureScriptsAreLoaded();

                if (loadedScripts != null)
                {
                    for (int i = 0; i < loadedScripts.Count; i++)
                    {
                        loadedScripts[i].OnRenamedFunction(function);
                    }
                }
            }
        }

        internal static void RemoveFunction(ScriptFunction function)
        {
            if (function.Script != null)
            {
                function.Script.OnFunctionRemoved(function);
            }
            else
            {
                if (loadedLibraries != null)
                {
                    for (int i = 0; i < loadedLibraries.Count; i++)
                    {
                        loadedLibraries[i].OnFunctionRemoved(function);
                    }
                }

                MakeSureScriptsAreLoaded();

                if (loadedScripts != null)
                {
                    for (int i = 0; i < loadedScripts.Count; i++)
                    {
                        loadedScripts[i].OnFunctionRemoved(function);
                    }
                }
            }
        }

        /// <summary>
        /// A variable counts as owned when its library has a script, and then only that script is
        /// told; otherwise the broadcast runs as it does for functions.
        /// </summary>
        internal static void UpdatedVariable(IScriptVariable variable)
        {
            if (variable.Library != null && variable.Library.Script != null)
            {
                variable.Library.Script.OnVariableChanged(variable);
            }
            else
            {
                if (loadedLibraries != null)
                {
                    for (int i = 0; i < loadedLibraries.Count; i++)
                    {
                        loadedLibraries[i].OnVariableChanged(variable);
                    }
                }

                MakeSureScriptsAreLoaded();

                if (loadedScripts != null)
                {
                    for (int i = 0; i < loadedScripts.Count; i++)
                    {
                        loadedScripts[i].OnVariableChanged(variable);
                    }
                }
            }
        }

        /// <summary>
        /// Local variables are never broadcast. They go to the owning library's script, or to the
        /// library itself when it has no script, and nothing happens when the variable has no
        /// library. Non-local variables follow the same routing as UpdatedVariable.
        /// </summary>
        internal static void RemoveVariable(IScriptVariable variable)
        {
            if (variable.IsLocal)
            {
                ScriptLibrary library = variable.Library;

                if (library != null)
                {
                    if (library.Script != null)
                    {
                        library.Script.OnVariableRemoved(variable);
                    }
                    else
                    {
                        library.OnVariableRemoved(variable);
                    }
                }
            }
            else if (variable.Library != null && variable.Library.Script != null)
            {
                variable.Library.Script.OnVariableRemoved(variable);
            }
            else
            {
                if (loadedLibraries != null)
                {
                    for (int i = 0; i < loadedLibraries.Count; i++)
                    {
                        loadedLibraries[i].OnVariableRemoved(variable);
                    }
                }

                MakeSureScriptsAreLoaded();

                if (loadedScripts != null)
                {
                    for (int i = 0; i < loadedScripts.Count; i++)
                    {
                        loadedScripts[i].OnVariableRemoved(variable);
                    }
                }
            }
        }

        internal static void ReimportedScript(Script script)
        {
            if (onScriptReimported != null)
            {
                onScriptReimported(script);
            }
        }

        /// <summary>
        /// Tells every other registered library, skipping the reimported library itself, and every
        /// registered script, then fires onLibraryReimported. The load hook is not run first, so
        /// only scripts already registered are told.
        /// </summary>
        internal static void ReimportedLibrary(ScriptLibrary library)
        {
            if (loadedLibraries != null)
            {
                for (int i = 0; i < loadedLibraries.Count; i++)
                {
                    if (loadedLibraries[i] != library)
                    {
                        loadedLibraries[i].OnLibraryReimport(library);
                    }
                }
            }

            if (loadedScripts != null)
            {
                for (int i = 0; i < loadedScripts.Count; i++)
                {
                    loadedScripts[i].OnLibraryReimport(library);
                }
            }

            if (onLibraryReimported != null)
            {
                onLibraryReimported(library);
            }
        }

        /// <summary>
        /// Asks each registered library to resolve its links, in registration order, and does
        /// nothing when none are registered.
        /// </summary>
        internal static void ResolveLibraryLinks()
        {
            if (loadedLibraries != null)
            {
                for (int i = 0; i < loadedLibraries.Count; i++)
                {
                    loadedLibraries[i].ResolveLibraryLinks();
                }
            }
        }
    }
}
