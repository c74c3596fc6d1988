/*
 * A generic tree of named folders that hold items of type T, addressed by slash-separated paths
 * such as "a/b". Child folders are keyed by their lowercased name, so path lookups ignore case
 * while each folder keeps the casing it was created with. The path-taking methods split off the
 * first segment, look up the matching child and recurse with the rest of the path.
 * FindOrCreateFolder builds any missing folders along the way, while FindFolder,
 * CollectItemsInFolder and RemoveFolder stop as soon as a segment is not found. The three sealed
 * subclasses at the end provide root folders, which have no parent and no name.
 */
using System;
using System.Collections.Generic;

namespace CytaZa
{
	public class ScriptFolder<T>
	{
		public ScriptFolder<T> Parent { get { return this.parent; } }
		public string Name { get { return this.name; } }
		public string Path
		{
			get
			{
				// The root's name is left out of the path. For root > "A" > "B", A's grandparent
				// is null, so A returns "A" and B returns "A/B".
				if (this.parent != null && this.parent.parent != null)
					return this.parent.Path + "/" + this.name;
				else
					return this.name;
			}
		}

		public bool IsOpen { get { return this.isOpen; } set { this.isOpen = value; } }

		public bool IsEmpty { get { return (this.items.Count == 0 && this.folders.Count == 0); } }
		public int ItemCount { get { return this.items.Count; } }
		public IEnumerable<T> Items { get { return this.items; } }
		public int FolderCount { get { return this.folders.Count; } }
		public IEnumerable<ScriptFolder<T>> Folders { get { return this.folders.Values; } }

		private ScriptFolder<T> parent = null;
		private string name = null;
		private bool isOpen = false;

		private List<T> items = new List<T>();
		/// <summary>
		/// Keys are lowercased names, so "Foo" and "foo" resolve to the same child, and the stored
		/// folder keeps the casing that was first used.
		/// </summary>
		private Dictionary<string, ScriptFolder<T>> folders = new Dictionary<string, ScriptFolder<T>>();

		internal ScriptFolder(ScriptFolder<T> parent, string name)
		{
			this.parent = parent;
			this.name = name;
		}

		/// <summary>
		/// Empties this whole subtree depth-first and sets each child's parent to null, so detached
		/// folders no longer point back into the tree.
		/// </summary>
		public void Clean()
		{
			this.items.Clear();
			foreach (var folderPair in this.folders)
			{
				folderPair.Value.Clean();
				folderPair.Value.parent = null;
			}
			this.folders.Clear();
		}

		public void AddItem(T item)
		{
			this.items.Add(item);
		}

		/// <summary>
		/// A null or empty path puts the item in this folder. Otherwise any missing folders on the
		/// path are created before the item is added.
		/// </summary>
		public void AddItem(string path, T item)
		{
			if (!string.IsNullOrEmpty(path))
			{
				ScriptFolder<T> folder = FindOrCreateFolder(path);
				folder.AddItem(item);
			}
			else
			{
				AddItem(item);
			}
		}

		public bool RemoveItem(T item)
		{
			return this.items.Remove(item);
		}

		/// <summary>
		/// Searches depth-first, checking this folder's own items before its children in dictionary
		/// order. It stops at the first match, so a duplicate item elsewhere in the tree stays in
		/// place.
		/// </summary>
		public bool RemoveItemFromAny(T item)
		{
			if (!this.items.Remove(item))
			{
				bool found = false;
				foreach (var folderPair in this.folders)
				{
					if (folderPair.Value.RemoveItemFromAny(item))
					{
						found = true;
						break;
					}
				}
				return found;
			}
			else
			{
				return true;
			}
		}

		public T[] GetAllItemsInFolder(string path, bool includeChildren)
		{
			var itemList = new List<T>();
			CollectItemsInFolder(path, includeChildren, itemList);
			return itemList.ToArray();
		}
		/// <summary>
		/// Results are appended to the shared list. For "a/b", the method recurses into child "a"
		/// with "b", then into "b" with null. An unknown segment adds nothing. With includeChildren
		/// set, each folder's own items come before its descendants'.
		/// </summary>
		private void CollectItemsInFolder(string path, bool includeChildren, List<T> itemList)
		{
			if (!string.IsNullOrEmpty(path))
			{
				int index = path.IndexOf('/');
				if (index != -1)
				{
					string folderName = path.Substring(0, index);
					path = path.Substring(index + 1);

					ScriptFolder<T> subFolder;
					string folderNameLower = folderName.ToLower();
					if (this.folders.TryGetValue(folderNameLower, out subFolder))
					{
						subFolder.CollectItemsInFolder(path, includeChildren, itemList);
					}
				}
				else
				{
					ScriptFolder<T> subFolder;
					string pathLower = path.ToLower();
					if (this.folders.TryGetValue(pathLower, out subFolder))
					{
						subFolder.CollectItemsInFolder(null, includeChildren, itemList);
					}
				}
			}
			else
			{
				itemList.AddRange(this.items);
				if (includeChildren)
				{
					foreach (var folderPair in this.folders)
					{
						folderPair.Value.CollectItemsInFolder(null, true, itemList);
					}
				}
			}
		}

		public bool RemoveFolder(string path)
		{
			// One trailing slash is trimmed, so "a/b/" removes folder b under a.
			if (path != null && path.EndsWith("/")) path = path.Substring(0, path.Length - 1);
			int index = (path != null) ? path.IndexOf('/') : -1;
			if (index != -1)
			{
				string folderName = path.Substring(0, index);
				path = path.Substring(index + 1);

				ScriptFolder<T> folder;
				string folderNameLower = folderName.ToLower();
				if (this.folders.TryGetValue(folderNameLower, out folder))
				{
					return folder.RemoveFolder(path);
				}
			}
			else
			{
				ScriptFolder<T> folder;
				string pathLower = path.ToLower();
				if (this.folders.TryGetValue(pathLower, out folder))
				{
					// The removed subtree is cleaned first so its folders are emptied and detached
					// before its key is dropped.
					folder.Clean();
					this.folders.Remove(pathLower);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns this folder for a null or empty path and null if any segment is missing. A
		/// trailing slash works: "a/" recurses into a with an empty path and returns a.
		/// </summary>
		public ScriptFolder<T> FindFolder(string path)
		{
			if (string.IsNullOrEmpty(path))
				return this;

			int index = path.IndexOf('/');
			if (index != -1)
			{
				string folderName = path.Substring(0, index);
				path = path.Substring(index + 1);

				ScriptFolder<T> folder;
				string folderNameLower = folderName.ToLower();
				if (this.folders.TryGetValue(folderNameLower, out folder))
				{
					return folder.FindFolder(path);
				}
			}
			else
			{
				ScriptFolder<T> folder;
				string pathLower = path.ToLower();
				if (this.folders.TryGetValue(pathLower, out folder))
				{
					return folder;
				}
			}
			return null;
		}

		/// <summary>
		/// For "a/b" on an empty root, folder "a" is created, then "b" inside it, and "b" is
		/// returned. Existing folders are reused regardless of case.
		/// </summary>
		public ScriptFolder<T> FindOrCreateFolder(string path)
		{
			if (string.IsNullOrEmpty(path))
				return this;

			int index = path.IndexOf('/');
			if (index != -1)
			{
				string folderName = path.Substring(0, index);
				path = path.Substring(index + 1);

				ScriptFolder<T> folder;
				string folderNameLower = folderName.ToLower();
				if (!this.folders.TryGetValue(folderNameLower, out folder))
				{
					folder = new ScriptFolder<T>(this, folderName);
					this.folders.Add(folderNameLower, folder);
				}
				return folder.FindOrCreateFolder(path);
			}
			else
			{
				ScriptFolder<T> folder;
				string pathLower = path.ToLower();
				if (!this.folders.TryGetValue(pathLower, out folder))
				{
					folder = new ScriptFolder<T>(this, path);
					this.folders.Add(pathLower, folder);
				}
				return folder;
			}
		}

		public bool FolderExists(string path)
		{
			return (FindFolder(path) != null);
		}
	}

	/// <summary>
	/// Roots are created only inside this assembly, with a null parent and name, so Path on a
	/// direct child returns just that child's name.
	/// </summary>
	public sealed class ActorScriptFolder : ScriptFolder<ScriptActor>
	{
		internal ActorScriptFolder() : base(null, null) { }
	}

	public sealed class FunctionScriptFolder : ScriptFolder<ScriptFunction>
	{
		internal FunctionScriptFolder() : base(null, null) { }
	}

	public sealed class VariableScriptFolder : ScriptFolder<IScriptVariable>
	{
		internal VariableScriptFolder() : base(null, null) { }
	}
}
