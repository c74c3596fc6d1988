// Part of the Unity stand-in: Resources' folder loads, asynchronous loads (done at once), the search over every object and
// the built-in resources (a blank placeholder of the asked type, named by its path).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Resources
	{
		private static readonly Dictionary<string, Object> s_Builtin = new Dictionary<string, Object>();

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		/// <summary>Every asset of the type in the folder at path (and its subfolders), or the file at path.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string folder = EngineHost.ResourcesFolder;
			if (string.IsNullOrEmpty(folder) || path == null || !Directory.Exists(folder)) return found.ToArray();
			string relative = path.Replace('\\', '/').Trim('/');
			string dir = Path.Combine(folder, relative.Replace('/', Path.DirectorySeparatorChar));
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
					string rel = Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/');
					string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					Object asset = Load(assetPath, systemTypeInstance);
					if (asset != null) found.Add(asset);
				}
			}
			else
			{
				Object asset = Load(relative, systemTypeInstance);
				if (asset != null) found.Add(asset);
			}
			return found.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest(Load(path, type));
			request.Complete();
			return request;
		}

		/// <summary>Every object of the type, active or not.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type, true); }

		public static Object GetBuiltinResource(Type type, string path)
		{
			if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			string key = type.FullName + ":" + path;
			Object asset;
			if (!s_Builtin.TryGetValue(key, out asset))
			{
				try { asset = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { return null; }
				asset.name = Path.GetFileNameWithoutExtension(path);
				s_Builtin[key] = asset;
			}
			return asset;
		}
	}
}
