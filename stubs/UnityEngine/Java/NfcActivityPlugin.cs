// Part of the Unity stand-in: stands in for the Java class com.galdevel.calmnfc.NfcActivityPlugin, the game's Android NFC
// plug-in (its Java side is not here); AndroidJavaObject finds it by that name. It reads the tags the host says were scanned.
//
// Host settings (plain statics; EngineHost.Reset does not touch them):
//   NfcActivityPlugin.DeviceHasNfc  whether the device has an NFC reader: isNfcSupported once attached (default true).
//   NfcActivityPlugin.Tags          the scanned tags not yet read, each as popRecord hands it out: the version byte, then the tag's data.
//   NfcActivityPlugin.TagsFile      a file of scanned tags, one a line in hex ("02 0A 0B ..."), queued into Tags when a plug-in
//                                   is attached (default null: none).
using System;
using System.Collections.Generic;
using System.IO;

namespace com.galdevel.calmnfc
{
	public partial class NfcActivityPlugin
	{
		public static bool DeviceHasNfc = true;
		public static readonly Queue<byte[]> Tags = new Queue<byte[]>();
		public static string TagsFile;

		private object activity;

		public void attachPlugin(object activity)
		{
			this.activity = activity;
			if (string.IsNullOrEmpty(TagsFile)) return;
			foreach (string line in File.ReadAllLines(TagsFile))
			{
				string hex = line.Replace(" ", "").Trim();
				if (hex.Length > 0) Tags.Enqueue(Convert.FromHexString(hex));
			}
		}

		public bool isNfcSupported()
		{
			return activity != null && DeviceHasNfc;
		}

		/// <summary>The next scanned tag (version byte first), or null when none is waiting or the plug-in is not attached.</summary>
		public byte[] popRecord()
		{
			return activity != null && Tags.Count > 0 ? Tags.Dequeue() : null;
		}

		public void detachPlugin()
		{
			activity = null;
		}
	}
}
