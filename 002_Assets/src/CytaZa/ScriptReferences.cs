/*
 * A hidden MonoBehaviour that serializes guid-keyed references to objects, scene objects and
 * library text assets, and in Initialize hands them to the static registries in ScriptReferences
 * and ScriptManager. Persistent objects and libraries are handed over only while playing, scene
 * objects in edit mode too. Scene entries are keyed by a guid and index pair, with -1 meaning no
 * index; AddSceneReference and RemoveSceneReference keep the serialized array and the
 * ScriptReferences dictionaries in step. CleanReferences drops dead or unlisted entries, and
 * arrays are always replaced by new ones rather than changed in length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// An empty menu path keeps the component out of the Add Component menu; ExecuteInEditMode
	/// makes Awake and OnDestroy run in the editor as well.
	/// </summary>
	[AddComponentMenu("")]
	[ExecuteInEditMode]
	internal sealed class ReferenceDB : MonoBehaviour
	{
		/// <summary>
		/// The guid is kept as a string because Unity serialization cannot store System.Guid;
		/// constructors without an index store -1, the value lookups use for no index.
		/// </summary>
		[Serializable]
		internal struct RefObject
		{
			public string guid;
			public int index;
			public UnityEngine.Object obj;
			
			public RefObject(string guid, UnityEngine.Object obj)
			{
				this.guid = guid;
				this.index = -1;
				this.obj = obj;
			}
			public RefObject(Guid guid, UnityEngine.Object obj)
			{
				this.guid = guid.ToString();
				this.index = -1;
				this.obj = obj;
			}
			
			public RefObject(string guid, int index, UnityEngine.Object obj)
			{
				this.guid = guid;
				this.index = index;
				this.obj = obj;
			}
			public RefObject(Guid guid, int index, UnityEngine.Object obj)
			{
				this.guid = guid.ToString();
				this.index = index;
				this.obj = obj;
			}
		}
		[Serializable]
		internal struct RefLibrary
		{
			public string guid;
			public TextAsset libAsset;
			
			public RefLibrary(string guid, TextAsset libAsset)
			{
				this.guid = guid;
				this.libAsset = libAsset;
			}
			public RefLibrary(Guid guid, TextAsset libAsset)
			{
				this.guid = guid.ToString();
				this.libAsset = libAsset;
			}
		}
		
		[SerializeField] private RefObject[] referencedObjects;
		[SerializeField] private RefObject[] referencedSceneObjects;
		[SerializeField] private RefLibrary[] referencedLibraries;
		
		/// <summary>
		/// Not serialized, so each loaded instance starts uninitialized and Initialize runs its
		/// body once per instance, whether reached from Awake or called directly.
		/// </summary>
		[NonSerialized] private bool isInitialized = false;
		
		void Awake()
		{
			Initialize();
		}
		void OnDestroy()
		{
			// Clears the whole static registry, not just the entries this component registered.
			ScriptReferences.Clear();
		}
		
		internal void Initialize()
		{
			if (isInitialized) return;
			
			// semi-hide the game-object from the editor/heirarchy view so we can migrate references
			// if the game-object was deleted on accident.
			HideFlags hideFlags = HideFlags.HideInHierarchy;
			
			if (base.hideFlags != hideFlags) base.hideFlags = hideFlags;
			if (this.gameObject.hideFlags != hideFlags) this.gameObject.hideFlags = hideFlags;
			
			isInitialized = true;

			// if playing, set up objects into the static reference handlers
			// if persistant storage is found
			if (Application.isPlaying)
			{
				if (referencedObjects != null)
					ScriptReferences.RegisterPersistantObjects(referencedObjects);
			}
			
			if (referencedSceneObjects != null)
				ScriptReferences.RegisterSceneObjects(referencedSceneObjects);
			
			LoadLibraries();
		}
		
		private void LoadLibraries()
		{
			// only load libraries if playing, because in editor loading as dynamic library is going to pollute the editor
			if (Application.isPlaying)
			{
				// if persistant lib storage is found, load them into the library
				if (referencedLibraries != null)
					ScriptManager.LoadLibraries(referencedLibraries);
			}
		}
		
		private int FindPersistentIndex(Guid guid)
		{
			return FindPersistentIndex(guid.ToString());
		}
		/// <summary>
		/// Ordinal string comparison against Guid.ToString() output, which is lowercase with
		/// hyphens, so a stored guid written in another format or case will not match.
		/// </summary>
		private int FindPersistentIndex(string guid)
		{
			if (referencedObjects != null)
			{
				for (int a = 0; a < referencedObjects.Length; a++)
				{
					if (string.Equals(guid, referencedObjects[a].guid)) return a;
				}
			}
			return -1;
		}
		
		private int FindSceneIndex(Guid guid)
		{
			return FindSceneIndex(guid.ToString(), -1);
		}
		private int FindSceneIndex(Guid guid, int index)
		{
			return FindSceneIndex(guid.ToString(), index);
		}
		private int FindSceneIndex(string guid)
		{
			return FindSceneIndex(guid, -1);
		}
		/// <summary>
		/// Both index and guid must match: an entry stored with index 2 is not found by the
		/// overloads without an index, which search for -1.
		/// </summary>
		private int FindSceneIndex(string guid, int index)
		{
			if (referencedSceneObjects != null)
			{
				for (int a = 0; a < referencedSceneObjects.Length; a++)
				{
					if (referencedSceneObjects[a].index == index && string.Equals(guid, referencedSceneObjects[a].guid)) return a;
				}
			}
			return -1;
		}
		
		internal void SetPersistantReferences(RefObject[] objects)
		{
			referencedObjects = objects;
		}
		internal void SetReferencedLibraries(RefLibrary[] libraries)
		{
			referencedLibraries = libraries;
		}
		
		internal bool AddSceneReference(Guid refGuid, UnityEngine.Object obj)
		{
			return AddSceneReference(refGuid, -1, obj);
		}
		/// <summary>
		/// Returns true only if the serialized array changed, but always registers the object in
		/// the ScriptReferences dictionary, even when the entry already held the same object.
		/// </summary>
		internal bool AddSceneReference(Guid refGuid, int index, UnityEngine.Object obj)
		{
			bool modified = false;
			
			int findIndex = FindSceneIndex(refGuid, index);
			
			if (findIndex != -1)
			{
				if (referencedSceneObjects[findIndex].obj != obj ||
					referencedSceneObjects[findIndex].index != index)
				{
					referencedSceneObjects[findIndex].obj = obj;
					referencedSceneObjects[findIndex].index = index;
					
					modified = true;
				}
			}
			else
			{
				if (referencedSceneObjects != null)
				{
					int lenn = referencedSceneObjects.Length;
					// Grows by exactly one slot, copying every existing entry, and the new
					// reference goes at the end.
					referencedSceneObjects = ResizeArray(referencedSceneObjects, lenn+1);
					
					referencedSceneObjects[lenn] = new RefObject(refGuid.ToString(), index, obj);
				}
				else
				{
					referencedSceneObjects = new RefObject[1];
					referencedSceneObjects[0] = new RefObject(refGuid.ToString(), index, obj);
				}
				
				modified = true;
			}
			
			// add it also to the dictionary's, so it doesn't need to be slowly searched again
			ScriptReferences.RegisterSceneObject(refGuid, index, obj);
			
			return modified;
		}
		internal bool RemoveSceneReference(Guid refGuid)
		{
			return RemoveSceneReference(refGuid, -1);
		}
		/// <summary>
		/// Dictionaries are updated only when the pair is found in the array; an unknown pair
		/// returns false and touches neither.
		/// </summary>
		internal bool RemoveSceneReference(Guid refGuid, int index)
		{
			int findIndex = FindSceneIndex(refGuid, index);
			if (findIndex != -1)
			{
				// remove from dictionary list as well
				ScriptReferences.UnregisterSceneObject(refGuid, index);

				// remove from array list
				referencedSceneObjects = RemoveElement(referencedSceneObjects, findIndex);
				return true;
			}
			
			return false;
		}
		
		internal bool CleanReferences()
		{
			return CleanReferences(null);
		}
		/// <summary>
		/// Drops persistent and scene entries whose object is null, which for Unity objects
		/// includes destroyed ones. When sceneRefGuids is given, scene entries whose guid is
		/// missing from it or cannot be parsed are dropped too; passing null keeps every scene
		/// entry with a live object. Returns true if either array shrank.
		/// </summary>
		internal bool CleanReferences(List<Guid> sceneRefGuids)
		{
			const bool modified = true;
			bool didChange = false;

			if (referencedObjects != null)
			{
				List<RefObject> newObjList = new List<RefObject>(referencedObjects.Length);
				bool deletedElements = false;
				
				for (int i = 0; i < referencedObjects.Length; i++)
				{
					if (referencedObjects[i].obj != null)
					{
						newObjList.Add(referencedObjects[i]);
					}
					else
					{
						deletedElements = true;
					}
				}
				
				if (deletedElements)
				{
					didChange |= modified;
					referencedObjects = newObjList.ToArray();
				}
			}
			
			if (referencedSceneObjects != null)
			{
				List<RefObject> newObjList = new List<RefObject>(referencedSceneObjects.Length);
				bool deletedElements = false;
				
				for (int i = 0; i < referencedSceneObjects.Length; i++)
				{
					if (referencedSceneObjects[i].obj != null)
					{
						if (sceneRefGuids != null)
						{
							try
							{
								// The Guid constructor throws on a malformed string, and the catch
								// below treats that entry as removed.
								Guid guid = new Guid(referencedSceneObjects[i].guid);
								if (!sceneRefGuids.Contains(guid))
								{
									deletedElements = true;
									continue; // skip to lowest part of loop to avoid adding into list
								}
							}
							catch
							{
								deletedElements = true;
								continue; // unparseable ID, skip over to avoid the add
							}
						}
						
						newObjList.Add(referencedSceneObjects[i]);
					}
					else
					{
						deletedElements = true;
					}
				}
				
				if (deletedElements)
				{
					didChange |= modified;
					referencedSceneObjects = newObjList.ToArray();
				}
			}
			
			return didChange;
		}
		
		/// <summary>
		/// Copies the smaller of the two lengths; any extra slots keep default values.
		/// </summary>
		private static T[] ResizeArray<T>(T[] arr, int length)
		{
			T[] newArr = new T[length];
			for (int a = 0; a < arr.Length && a < length; a++)
			{
				newArr[a] = arr[a];
			}
			return newArr;
		}
		/// <summary>
		/// An out-of-range index returns the same array unchanged; removing index 1 from [a, b, c]
		/// yields a new [a, c].
		/// </summary>
		private static T[] RemoveElement<T>(T[] arr, int index)
		{
			if (index >= 0 && index < arr.Length)
			{
				T[] newArr = new T[arr.Length-1];
				for (int a = 0; a < index; a++)
				{
					newArr[a] = arr[a];
				}
				for (int a = index+1; a < arr.Length; a++)
				{
					newArr[a-1] = arr[a];
				}
				return newArr;
			}
			return arr;
		}
	}
}
