using UnityEngine;
using System;

namespace CytaZa
{
	/// <summary>Script browser that is serialized to any inspector script instance. Will find and retreive a script GUID based on a TextAsset reference.</summary>
	[System.Serializable]
	public class ScriptBrowser
	{
		#region Public properties.
		[SerializeField]
		private string scriptGuid;
		/// <summary>The script in the browser.</summary>
		public TextAsset scriptAsset;
		/// <summary>The GUID of the script. Use this to query script by GUID.</summary>
		public Guid ScriptGuid
		{
			get
			{
				if(hasCachedGuid == false)
				{
					hasCachedGuid = true;
					if(!string.IsNullOrEmpty(scriptGuid))
					{
						try
						{
							cachedGuid = new Guid(scriptGuid);
						}
						catch
						{
							cachedGuid = Guid.Empty;
						}
					}
					if(cachedGuid == Guid.Empty)
					{
						cachedGuid = ScriptFileUtility.GetGuidFromFile(scriptAsset);
					}
				}
				return cachedGuid;
			}
			internal set
			{
				hasCachedGuid = true;
				cachedGuid = value;
				scriptGuid = value.ToString();
			}
		}
		internal void UpdateGuid()
		{
			scriptGuid = ScriptFileUtility.GetGuidFromFile(scriptAsset).ToString();
		}
		#endregion
		#region Serialized variables.
		#endregion
		#region Private variables.
		[NonSerialized]
		private Guid cachedGuid;
		[NonSerialized]
		private bool hasCachedGuid = false;
		#endregion
	}
}
