/*
 * Keeps two static tables that turn GUIDs into Unity objects. Persistent objects have one object
 * per Guid, while scene references group objects under one Guid, either as a single object at
 * index -1 or as several keyed by integer index. The Register methods fill these tables from
 * ReferenceDB.RefObject arrays or from single entries. The Unregister methods remove a whole scene
 * group or one index, and Clear empties everything. The Find and TryFind overloads turn string
 * GUIDs into Guid values with new Guid and then call the Guid versions. Persistent lookups fall
 * back to ScriptUtility.GetObjectByGUID when Application.isEditor is true and the GUID was never
 * registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CytaZa
{
    internal static class ScriptReferences
    {
        /// <summary>
        /// Holds the objects registered under one scene GUID: index -1 addresses singleObject, and
        /// every other index, including other negative values, goes into a dictionary that is
        /// created on first use.
        /// </summary>
        private class SceneRef
        {
            // Used when this ref only represents a single object
            private Object singleObject = null;

            // Used when this ref contains multiple objects of different types (key is index)
            private Dictionary<int, Object> objects = null;

            public void Clear()
            {
                singleObject = null;

                if (objects != null)
                {
                    objects.Clear();
                    objects = null;
                }
            }

            /// <summary>
            /// Registering an index that already holds an object overwrites it rather than
            /// throwing, because the indexer is used instead of Add. Example: Register(-1, a) then
            /// Register(2, b) leaves singleObject = a and objects = {2: b}.
            /// </summary>
            public void Register(int index, Object obj)
            {
                if (index == -1)
                {
                    singleObject = obj;
                }
                else
                {
                    if (objects == null)
                        objects = new Dictionary<int, Object>();

                    objects[index] = obj;
                }
            }

            /// <summary>
            /// Removing an index that is not present does nothing.
            /// </summary>
            public void Unregister(int index)
            {
                if (index == -1)
                {
                    singleObject = null;
                }
                else
                {
                    if (objects == null)
                        return;

                    objects.Remove(index);

                    // Resetting the empty dictionary to null puts the ref back in the same state
                    // as one that never held indexed objects.
                    if (objects.Count == 0)
                        objects = null;
                }
            }

            /// <summary>
            /// Index -1 always returns true, even when nothing was registered and result is null.
            /// Continuing the example above, TryFindObject(2) gives b and true, while
            /// TryFindObject(5) gives null and false.
            /// </summary>
            public bool TryFindObject(int index, out Object result)
            {
                if (index == -1)
                {
                    // Return just the single reference
                    result = singleObject;
                    return true;
                }
                else if (objects != null)
                {
                    // Attempt to return the requested index, if we have one
                    return objects.TryGetValue(index, out result);
                }

                result = null;
                return false;
            }
        }

        /// <summary>
        /// Later registrations for the same GUID overwrite earlier ones.
        /// </summary>
        private static Dictionary<Guid, Object> persistentObjects = new Dictionary<Guid, Object>();
        private static Dictionary<Guid, SceneRef> sceneReferences = new Dictionary<Guid, SceneRef>();

        /// <summary>
        /// Each SceneRef is cleared before the table itself is emptied, so its object references
        /// are released too.
        /// </summary>
        internal static void Clear()
        {
            persistentObjects.Clear();

            // Clear out scene references
            foreach (var kvp in sceneReferences)
            {
                kvp.Value.Clear();
            }

            sceneReferences.Clear();
        }

        /// <summary>
        /// The Guid constructor throws on a malformed guid, and any entries already processed stay
        /// registered.
        /// </summary>
        internal static void RegisterPersistantObjects(ReferenceDB.RefObject[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                Guid guid = new Guid(objects[i].guid);
                RegisterPersistantObject(guid, objects[i].obj);
            }
        }

        internal static void RegisterPersistantObject(Guid objectGuid, Object obj)
        {
            persistentObjects[objectGuid] = obj;
        }

        /// <summary>
        /// Each entry's index picks the slot inside its SceneRef, so several entries sharing one
        /// guid build a multi-object reference.
        /// </summary>
        internal static void RegisterSceneObjects(ReferenceDB.RefObject[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                Guid refGuid = new Guid(objects[i].guid);
                RegisterSceneObject(refGuid, objects[i].index, objects[i].obj);
            }
        }

        internal static void RegisterSceneObject(Guid refGuid, int index, Object obj)
        {
            SceneRef sceneReference;
            // The SceneRef is created the first time a GUID is seen, and later calls for the same
            // GUID reuse it.
            if (!sceneReferences.TryGetValue(refGuid, out sceneReference))
            {
                sceneReference = new SceneRef();
                sceneReferences.Add(refGuid, sceneReference);
            }

            sceneReference.Register(index, obj);
        }

        /// <summary>
        /// Removes the whole group with all its objects; unknown GUIDs are ignored.
        /// </summary>
        internal static void UnregisterSceneReference(Guid refGuid)
        {
            SceneRef sceneReference;
            if (sceneReferences.TryGetValue(refGuid, out sceneReference))
            {
                sceneReference.Clear();
                sceneReferences.Remove(refGuid);
            }
        }

        /// <summary>
        /// Only clears one slot and keeps the SceneRef even if it becomes empty, so
        /// TryFindSceneObject at index -1 still returns true with null afterwards.
        /// </summary>
        internal static void UnregisterSceneObject(Guid refGuid, int index)
        {
            SceneRef sceneReference;
            if (sceneReferences.TryGetValue(refGuid, out sceneReference))
            {
                sceneReference.Unregister(index);
            }
        }

        /// <summary>
        /// String overloads throw from new Guid on malformed text before any lookup happens.
        /// </summary>
        public static Object FindPersistentObject(string guid)
        {
            return FindPersistentObject(new Guid(guid));
        }

        public static Object FindPersistentObject(string guid, Type type)
        {
            return FindPersistentObject(new Guid(guid), type);
        }

        /// <summary>
        /// A registered entry is returned as it is, even if it is null. Only unregistered GUIDs
        /// reach the editor lookup, and outside the editor they give null.
        /// </summary>
        public static Object FindPersistentObject(Guid guid)
        {
            Object obj;

            if (persistentObjects.TryGetValue(guid, out obj))
            {
                return obj;
            }
            else if (Application.isEditor)
            {
                // In the editor, check if the asset can be found via its guid. This can allow
                // the user to skip the step of extracting asset references from the TextAsset,
                // which saves memory. However, we want to avoid doing this in real-time
                // via OnDemand value loading
                return ScriptUtility.GetObjectByGUID(guid);
            }

            return null;
        }

        /// <summary>
        /// The type only filters the editor lookup; a registered object is returned without any
        /// check of its type.
        /// </summary>
        public static Object FindPersistentObject(Guid guid, Type type)
        {
            Object obj;

            if (persistentObjects.TryGetValue(guid, out obj))
            {
                return obj;
            }
            else if (Application.isEditor)
            {
                // In the editor, check if the asset can be found via its guid. This can allow
                // the user to skip the step of extracting asset references from the TextAsset,
                // which saves memory. However, we want to avoid doing this in real-time
                // via OnDemand value loading
                return ScriptUtility.GetObjectByGUID(guid, type);
            }

            return null;
        }

        public static bool TryFindPersistentObject(string guid, out Object result)
        {
            return TryFindPersistentObject(new Guid(guid), out result);
        }

        public static bool TryFindPersistentObject(string guid, Type type, out Object result)
        {
            return TryFindPersistentObject(new Guid(guid), type, out result);
        }

        public static bool TryFindPersistentObject(Guid guid, out Object result)
        {
            // Unlike FindPersistentObject, a registered entry that compares equal to null,
            // including a destroyed Unity object under UnityEngine.Object equality, reports false,
            // and the editor lookup is not tried.
            if (persistentObjects.TryGetValue(guid, out result))
                return result != null;

            if (Application.isEditor)
            {
                Object targetObject = ScriptUtility.GetObjectByGUID(guid);

                if (targetObject != null)
                {
                    result = targetObject;
                    return true;
                }
            }

            return false;
        }

        public static bool TryFindPersistentObject(Guid guid, Type type, out Object result)
        {
            if (persistentObjects.TryGetValue(guid, out result))
                return result != null;

            if (Application.isEditor)
            {
                Object targetObject = ScriptUtility.GetObjectByGUID(guid, type);

                if (targetObject != null)
                {
                    result = targetObject;
                    return true;
                }
            }

            return false;
        }

        public static Object FindSceneObject(string refGuid)
        {
            return FindSceneObject(new Guid(refGuid), -1);
        }

        public static Object FindSceneObject(string refGuid, int index)
        {
            return FindSceneObject(new Guid(refGuid), index);
        }

        public static Object FindSceneObject(Guid refGuid)
        {
            return FindSceneObject(refGuid, -1);
        }

        /// <summary>
        /// Returns null both when the lookup fails and when it succeeds on an empty single slot.
        /// </summary>
        public static Object FindSceneObject(Guid refGuid, int index)
        {
            Object result;
            if (TryFindSceneObject(refGuid, index, out result))
                return result;

            return null;
        }

        /// <summary>
        /// Overloads without an index ask for index -1, the single-object slot.
        /// </summary>
        public static bool TryFindSceneObject(string refGuid, out Object result)
        {
            return TryFindSceneObject(refGuid, -1, out result);
        }

        public static bool TryFindSceneObject(string refGuid, int index, out Object result)
        {
            return TryFindSceneObject(new Guid(refGuid), index, out result);
        }

        public static bool TryFindSceneObject(Guid refGuid, out Object result)
        {
            return TryFindSceneObject(refGuid, -1, out result);
        }

        /// <summary>
        /// Fails when the GUID has no SceneRef or its SceneRef lacks the index; result must be
        /// assigned on every path, so it is set to null here.
        /// </summary>
        public static bool TryFindSceneObject(Guid refGuid, int index, out Object result)
        {
            SceneRef sceneReference;

            if (sceneReferences.TryGetValue(refGuid, out sceneReference))
            {
                if (sceneReference.TryFindObject(index, out result))
                    return true;
            }

            result = null;
            return false;
        }
    }
}
