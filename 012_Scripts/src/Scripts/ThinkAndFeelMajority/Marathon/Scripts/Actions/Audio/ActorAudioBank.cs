using System;
using System.Collections.Generic;
using UnityEngine;

using CytaZa;

/// <summary>
/// A simple list to hold all the audiobank files on an actor.
/// </summary>
public class ActorAudioBank : MonoBehaviour
{
	#region Serializable classes

	[Serializable]
	private class AudioData
	{
		public AudioClip Clip;
		public string Name = string.Empty;
	}

	#endregion

	#region Serialized Fields

	[SerializeField]
	List<AudioData> actorAudioList = new List<AudioData>();

	#endregion

	#region Public functions
	public AudioClip GetClipWithName(string name)
	{
		AudioData data = actorAudioList.Find(x => x.Name == name);
		if (data != null)
			return data.Clip;
		else
			return null;
	}
	#endregion


}
