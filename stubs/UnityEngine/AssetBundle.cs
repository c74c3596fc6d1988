// Part of the Unity stand-in: stands in for UnityEngine.AssetBundle, a file of assets that a game loads at run time.
//
// A bundle file here is a plain text file that lists the assets it holds, one asset path a line
// (e.g. "assets/props/oak.prefab"). The art itself (meshes, textures, sounds) is not in it: an asset that the bundle
// holds loads as a blank placeholder of the asked type, named after the asset (a GameObject with only its Transform,
// a Material without textures, a 1x1 Texture2D, one second of silence for an AudioClip). A name the bundle does not
// hold loads as null. An asset is found by its path or by its file name without extension, ignoring case, as Unity does.
// Loading a GameObject gives a prefab: it lives outside every scene, so it gets no messages until it is instantiated.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		private string[] m_AssetNames;
		private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		private bool m_Unloaded;

		private AssetBundle(string name, string[] assetNames)
		{
			this.name = name;
			m_AssetNames = assetNames;
		}

		private static AssetBundle Read(string name, string text)
		{
			List<string> names = new List<string>();
			foreach (string line in text.Split('\n'))
			{
				string assetName = line.Trim();
				if (assetName.Length > 0) names.Add(assetName);
			}
			return new AssetBundle(name, names.ToArray());
		}

		/// <summary>Loads a bundle file; null (and an error logged) when the file cannot be read.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			string text = ReadFile(path);
			if (text == null)
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return Read(Path.GetFileName(path), text);
		}

		/// <summary>The file's text, or null when it is missing. On Android a "jar:file:///app.apk!/assets/file" path is read
		/// from the application package, a zip archive.</summary>
		private static string ReadFile(string path)
		{
			int separator = path.IndexOf("!/", StringComparison.Ordinal);
			if (Application.platform != RuntimePlatform.Android || !path.StartsWith("jar:", StringComparison.Ordinal) || separator < 0)
			{
				return File.Exists(path) ? File.ReadAllText(path) : null;
			}
			string package = new Uri(path.Substring(4, separator - 4)).LocalPath;
			if (!File.Exists(package)) return null;
			using (ZipArchive archive = ZipFile.OpenRead(package))
			{
				ZipArchiveEntry entry = archive.GetEntry(path.Substring(separator + 2));
				if (entry == null) return null;
				using (StreamReader reader = new StreamReader(entry.Open())) return reader.ReadToEnd();
			}
		}

		/// <summary>Loads a bundle file; the request completes at once, so a coroutine yielding it goes on in the next frame.</summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		/// <summary>Loads a bundle from the bytes of a bundle file.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null) throw new ArgumentNullException("binary");
			return Read("memory", Encoding.UTF8.GetString(binary));
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest(LoadFromMemory(binary));
		}

		public string[] GetAllAssetNames()
		{
			return (string[])m_AssetNames.Clone();
		}

		public bool Contains(string name)
		{
			return FindAssetName(name) != null;
		}

		private string FindAssetName(string name)
		{
			if (m_Unloaded || name == null) return null;
			foreach (string assetName in m_AssetNames)
			{
				if (string.Equals(assetName, name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(assetName), name, StringComparison.OrdinalIgnoreCase))
				{
					return assetName;
				}
			}
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		/// <summary>The asset of that name as the asked type; loading it again gives the same object.</summary>
		public Object LoadAsset(string name, Type type)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (type == null) throw new ArgumentNullException("type");
			string assetName = FindAssetName(name);
			if (assetName == null) return null;
			string key = assetName + "|" + type.FullName;
			Object asset;
			if (!m_Loaded.TryGetValue(key, out asset))
			{
				asset = Placeholder(Path.GetFileNameWithoutExtension(assetName), type);
				if (asset != null) m_Loaded.Add(key, asset);
			}
			return asset;
		}

		/// <summary>Loads an asset; the request completes at once, so a coroutine yielding it goes on in the next frame.</summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest(LoadAsset(name, type));
		}

		/// <summary>Unloads the bundle; its loaded assets are destroyed too when unloadAllLoadedObjects is set.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded.Values) Engine.DestroyNow(asset);
			}
			m_Loaded.Clear();
			m_Unloaded = true;
		}

		/// <summary>A blank asset of the asked type standing in for art that is not here.</summary>
		private static Object Placeholder(string name, Type type)
		{
			Object asset;
			if (type == typeof(GameObject))
			{
				GameObject prefab = new GameObject(name);
				Engine.MakeAsset(prefab);
				return prefab;
			}
			if (type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(1, 1);
			else if (type == typeof(AudioClip)) asset = AudioClip.Create(name, 44100, 1, 44100, false);
			else if (type == typeof(Material)) asset = new Material((Shader)null);
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(Object))
			{
				try { asset = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { return null; }
			}
			else return null;
			asset.name = name;
			return asset;
		}
	}

	internal static partial class Engine
	{
		/// <summary>Takes a GameObject out of the scenes: an asset that is only instantiated.</summary>
		internal static void MakeAsset(GameObject go)
		{
			DetachTransform(go.m_Transform);
			go.m_Scene = null;
			s_GameObjects.Remove(go);
		}
	}
}
