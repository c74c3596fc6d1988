// Part of the Unity stand-in: stands in for UnityEngine.Audio.AudioMixer, a mixer asset of output channels (groups) and
// exposed parameters. Nothing is mixed: it finds its groups by path and keeps the values set on its exposed parameters.
//
// Host API (Unity makes mixers in the editor): new AudioMixer(name, groupPaths, exposedParameters) makes a mixer whose
// groups have the given paths ("Master", "Master/Music", ...; a group's name is the last part of its path) and whose
// exposed parameters start at 0.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public partial class AudioMixer : Object
	{
		private readonly List<KeyValuePair<string, AudioMixerGroup>> m_Groups = new List<KeyValuePair<string, AudioMixerGroup>>();
		private readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

		public AudioMixer(string name, string[] groupPaths, params string[] exposedParameters)
		{
			this.name = name;
			foreach (string path in groupPaths)
				m_Groups.Add(new KeyValuePair<string, AudioMixerGroup>(path, new AudioMixerGroup { name = path.Substring(path.LastIndexOf('/') + 1), audioMixer = this }));
			foreach (string parameter in exposedParameters)
				m_Parameters[parameter] = 0f;
		}

		/// <summary>The groups whose path holds the search path (ignoring case), in the mixer's order.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> found = new List<AudioMixerGroup>();
			foreach (KeyValuePair<string, AudioMixerGroup> group in m_Groups)
				if (group.Key.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0) found.Add(group.Value);
			return found.ToArray();
		}

		/// <summary>Sets an exposed parameter; false if the mixer exposes no parameter of that name.</summary>
		public bool SetFloat(string name, float value)
		{
			if (!m_Parameters.ContainsKey(name)) return false;
			m_Parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return m_Parameters.TryGetValue(name, out value);
		}
	}
}
