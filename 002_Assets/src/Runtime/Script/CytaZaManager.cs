/*
 * Caches scripts and libraries that are parsed from TextAssets, keyed by Guid, and returns the
 * cached instance on later requests. Editor-side lookup and loading are handed to optional hooks
 * that are assigned elsewhere; when a hook is unset, the matching call returns null. In edit mode
 * it also tracks the scene reference GUIDs it hands out or registers, so that duplicates can be
 * detected. UnloadDestroyed and UnloadEverything dispose entries and clear both the lists and the
 * dictionaries, which have to stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
    public static class ScriptManager
    {
        /// <summary>
        /// scriptList and loadedScripts hold the same scripts, one in load order and one by Guid,
        /// and every add or remove in this class updates both; the library pair works the same way.
        /// </summary>
        static List<Script> scriptList = new List<Script>();
        static List<ScriptLibrary> libraryList = new List<ScriptLibrary>();
        static Dictionary<Guid, Script> loadedScripts = new Dictionary<Guid, Script>();
        static Dictionary<Guid, ScriptLibrary> loadedLibraries = new Dictionary<Guid, ScriptLibrary>();

        /// <summary>
        /// Cache built lazily by GetAvailableLibraryNames. It is reset to null when a library is
        /// added and when UnloadDestroyed runs, and the next call then rebuilds it.
        /// </summary>
        static string[] availableLibraryNames = null;

        /// <summary>
        /// Read and written only in the editor outside play mode. Because it is a List, each
        /// Contains call scans every entry.
        /// </summary>
        static List<Guid> usedSceneRefGuids = new List<Guid>();

        // Delegates

        internal delegate Script FindEditorScriptDelegate(Guid scriptGuid);
        /// <summary>
        /// Resolves a Guid to a TextAsset and reports through isEditorAsset whether that asset is
        /// an editor asset; the read-only editor loaders use it.
        /// </summary>
        internal delegate TextAsset FindTextAsset(Guid assetGuid, out bool isEditorAsset);
        internal delegate ScriptLibrary FindEditorLibraryDelegate(Guid libGuid);
        internal delegate ScriptLibrary FindEditorLibraryByNameDelegate(string libName);

        /// <summary>
        /// These hooks are null until they are assigned elsewhere, and each caller in this class
        /// checks for null before using one.
        /// </summary>
        internal static FindEditorScriptDelegate findEditorScript = null;
        internal static FindEditorScriptDelegate getOrLoadEditorScript = null;
        internal static FindEditorLibraryDelegate findEditorLibrary = null;
        internal static FindEditorLibraryDelegate getOrLoadEditorLibrary = null;
        internal static FindTextAsset findTextAsset = null;





        // ------------------------  IMPLEMENTATION ------------------------- //




        public static int LoadedLibraryCount { get { return libraryList.Count; } }

        /// <summary>
        /// Returns the cached script for the Guid, or parses the asset into a new script; with no
        /// cached entry and a null asset, it returns null. The script is registered before
        /// ParseTextAsset runs, so FindScript already returns it during parsing, and it stays
        /// registered if parsing throws.
        /// </summary>
        public static Script GetOrLoadScript(Guid scriptGuid, TextAsset scriptAsset, bool isEditorScript)
        {
            Script result;
            if (!loadedScripts.TryGetValue(scriptGuid, out result) && scriptAsset != null)
            {
                result = new Script(true, isEditorScript, scriptGuid, scriptAsset.name, string.Format("Cached({0})", scriptAsset.name));
                scriptList.Add(result);
                loadedScripts.Add(scriptGuid, result);
                result.ParseTextAsset(scriptAsset);
            }

            return result;
        }

        /// <summary>
        /// Returns null outside the editor. Read-only requests go through findTextAsset and the
        /// shared cache, while writable requests go to getOrLoadEditorScript and skip this cache.
        /// </summary>
        public static Script GetOrLoadScriptInEditor(Guid scriptGuid, bool isReadOnly)
        {
            Script result = null;

            if (Application.isEditor)
            {
                if (isReadOnly)
                {
                    bool isEditorAsset = false;
                    TextAsset textAsset = null;

                    if (findTextAsset != null)
                    {
                        textAsset = findTextAsset(scriptGuid, out isEditorAsset);
                    }

                    // If findTextAsset is unset or finds nothing, textAsset stays null, and this
                    // call can then only return a script that is already cached.
                    result = GetOrLoadScript(scriptGuid, textAsset, isEditorAsset);
                }
                else
                {
                    if (getOrLoadEditorScript != null)
                    {
                        result = getOrLoadEditorScript(scriptGuid);
                    }
                }
            }

            return result;
        }

        public static ScriptLibrary GetOrLoadLibrary(Guid libraryGuid, TextAsset libraryAsset, bool isEditorLib)
        {
            ScriptLibrary result;

            // Same cache-or-parse rule as GetOrLoadScript. Adding a library also clears the cached
            // name list.
            if (!loadedLibraries.TryGetValue(libraryGuid, out result) && libraryAsset != null)
            {
                result = new ScriptLibrary(true, isEditorLib, libraryGuid, libraryAsset.name);
                libraryList.Add(result);
                availableLibraryNames = null;
                loadedLibraries.Add(libraryGuid, result);
                // This call passes false and runs no PostParse afterwards, whereas LoadLibraries
                // passes true and then calls PostParse.
                result.ParseTextAsset(libraryAsset, false);
            }

            return result;
        }

        public static ScriptLibrary GetOrLoadLibraryInEditor(Guid libraryGuid, bool isReadOnly)
        {
            ScriptLibrary result = null;

            if (Application.isEditor)
            {
                if(isReadOnly)
                {
                    bool isEditorAsset = false;
                    TextAsset textAsset = null;

                    if (findTextAsset != null)
                    {
                        textAsset = findTextAsset(libraryGuid, out isEditorAsset);
                    }

                    result = GetOrLoadLibrary(libraryGuid, textAsset, isEditorAsset);
                }
                else
                {
                    if (getOrLoadEditorLibrary != null)
                    {
                        result = getOrLoadEditorLibrary(libraryGuid);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads in two passes: every new library is created, registered and parsed first, then
        /// PostParse runs on each one, so every library in the batch is registered before any
        /// PostParse runs. Libraries already cached by Guid are skipped and get no PostParse.
        /// </summary>
        internal static void LoadLibraries(ReferenceDB.RefLibrary[] libraries)
        {
            ScriptLibrary[] newlyLoadedLibs = new ScriptLibrary[libraries.Length];

            for (int i = 0; i < libraries.Length; i++)
            {
                // The Guid constructor throws on a badly formatted string, and a new Guid with a
                // null libAsset throws at libAsset.name; entries processed earlier in the batch
                // stay registered.
                Guid guid = new Guid(libraries[i].guid);
                TextAsset libAsset = libraries[i].libAsset;
                ScriptLibrary result;

                if (!loadedLibraries.TryGetValue(guid, out result))
                {
                    result = new ScriptLibrary(true, false, guid, libAsset.name);
                    libraryList.Add(result);
                    availableLibraryNames = null;
                    loadedLibraries.Add(guid, result);
                    result.ParseTextAsset(libAsset, true);

                    newlyLoadedLibs[i] = result;
                }
                else
                {
                    // A null slot marks an entry that was already loaded, and the second pass
                    // skips it.
                    newlyLoadedLibs[i] = null;
                }
            }

            for (int i = 0; i < newlyLoadedLibs.Length; i++)
            {
                if (newlyLoadedLibs[i] != null)
                {
                    newlyLoadedLibs[i].PostParse();
                }
            }
        }

        public static Script FindScript(Guid guid)
        {
            Script result;
            if (loadedScripts.TryGetValue(guid, out result))
                return result;

            return null;
        }

        /// <summary>
        /// Asks only the editor hook, never the runtime cache that FindScript reads.
        /// </summary>
        public static Script FindEditorScript(Guid guid)
        {
            if (findEditorScript != null)
                return findEditorScript(guid);

            return null;
        }

        public static ScriptLibrary FindLibrary(Guid guid)
        {
            ScriptLibrary result;
            if(loadedLibraries.TryGetValue(guid, out result))
                return result;

            return null;
        }

        public static ScriptLibrary FindEditorLibrary(Guid guid)
        {
            if (findEditorLibrary != null)
                return findEditorLibrary(guid);

            return null;
        }

        /// <summary>
        /// In edit mode it draws random Guids until one is not in usedSceneRefGuids, then records
        /// it and returns it. Otherwise it returns Guid.Empty and records nothing.
        /// </summary>
        public static Guid GetNewSceneRefGUID()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                bool hasGUIDConflict = false;
                Guid guid = Guid.Empty;

                do
                {
                    guid = Guid.NewGuid();
                    hasGUIDConflict = usedSceneRefGuids.Contains(guid);
                } while (hasGUIDConflict);

                usedSceneRefGuids.Add(guid);
                return guid;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns false and logs an error only when the Guid is already recorded in edit mode;
        /// outside edit mode it returns true and records nothing.
        /// </summary>
        public static bool RegisterSceneReferenceGUID(Guid refGuid)
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                if (!usedSceneRefGuids.Contains(refGuid))
                {
                    usedSceneRefGuids.Add(refGuid);
                    return true;
                }
                else
                {
                    Debug.LogError(string.Format("[ScriptManager] A conflict in scene reference GUIDs found at {0}. Be aware that this might break scene references in different scenes using this GUID.", refGuid.ToString()));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Calls with an unknown Guid, or calls made outside edit mode, change nothing.
        /// </summary>
        public static void ReleaseSceneReferenceGUID(Guid refGuid)
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                usedSceneRefGuids.Remove(refGuid);
            }
        }

        /// <summary>
        /// Refreshes every cached script first, then every cached library.
        /// </summary>
        internal static void RefreshSceneReferences()
        {
            for (int i = 0; i < scriptList.Count; i++)
            {
                scriptList[i].RefreshSceneReferences();
            }

            for (int i = 0; i < libraryList.Count; i++)
            {
                libraryList[i].RefreshSceneReferences();
            }
        }

        /// <summary>
        /// Index 0 holds a placeholder prompt, so library i sits at index i + 1; with two
        /// libraries, for example, the array has three entries. The same array instance is returned
        /// until the cache is cleared.
        /// </summary>
        public static string[] GetAvailableLibraryNames()
        {
            if (availableLibraryNames == null)
            {
                availableLibraryNames = new string[1 + libraryList.Count];
                availableLibraryNames[0] = "- Select Library to load -";

                for (int i = 0; i < libraryList.Count; i++)
                {
                    availableLibraryNames[1 + i] = libraryList[i].Name;
                }
            }

            return availableLibraryNames;
        }
        /// <summary>
        /// Takes an index into libraryList, which is one less than the position in
        /// GetAvailableLibraryNames; out-of-range values, including -1, return null.
        /// </summary>
        public static ScriptLibrary GetLibraryAtIndex(int index)
        {
            if (index >= 0 && index < libraryList.Count)
                return libraryList[index];

            return null;
        }
        /// <summary>
        /// Walks every cached library in load order; the static
        /// ScriptModifications.ResolveLibraryLinks does the same over its own registry.
        /// </summary>
        internal static void ResolveLibraryLinks()
        {
            if (libraryList != null)
            {
                for (int i = 0; i < libraryList.Count; i++)
                {
                    libraryList[i].ResolveLibraryLinks();
                }
            }
        }

        // Clean-up of unloaded assets

        public static void UnloadDestroyed()
        {
            // Collects entries first and removes them afterwards, so the lists are not changed
            // while they are being scanned. An entry counts as destroyed when its internalAsset is
            // null.
            List<ScriptLibrary> destroyedLibraries = new List<ScriptLibrary>(10);
            List<Script> destroyedScripts = new List<Script>(30);

            for (int i = 0; i < libraryList.Count; i++)
            {
                if (libraryList[i].internalAsset == null)
                {
                    destroyedLibraries.Add(libraryList[i]);
                }
            }

            for (int i = 0; i < scriptList.Count; i++)
            {
                if (scriptList[i].internalAsset == null)
                {
                    destroyedScripts.Add(scriptList[i]);
                }
            }

            // Cleared every time, even when no library is removed.
            availableLibraryNames = null;

            for (int i = 0; i < destroyedLibraries.Count; i++)
            {
                ScriptLibrary lib = destroyedLibraries[i];
                libraryList.Remove(lib);
                loadedLibraries.Remove(lib.Guid);
                Debug.LogFormat("Unloaded destroyed library: " + lib.Name);
                // Disposal comes after removal from the cache, so FindLibrary no longer returns a
                // disposed library.
                lib.Dispose();
            }

            for (int i = 0; i < destroyedScripts.Count; i++)
            {
                Script lib = destroyedScripts[i];
                scriptList.Remove(lib);
                loadedScripts.Remove(lib.Guid);
                Debug.LogFormat("Unloaded destroyed script: " + lib.Name);
                lib.Dispose();
            }
        }

        /// <summary>
        /// Disposes scripts before libraries, then empties both lists and both dictionaries.
        /// availableLibraryNames is left unchanged, so GetAvailableLibraryNames still returns the
        /// old names until something resets it.
        /// </summary>
        internal static void UnloadEverything()
        {
            for(int i = 0; i < scriptList.Count; i++)
            {
                scriptList[i].Dispose();
            }

            scriptList.Clear();
            loadedScripts.Clear();

            for(int i = 0; i < libraryList.Count; i++)
            {
                libraryList[i].Dispose();
            }

            libraryList.Clear();
            loadedLibraries.Clear();
        }
    }
}
