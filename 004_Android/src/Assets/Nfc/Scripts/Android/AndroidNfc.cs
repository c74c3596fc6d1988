/*
 * Bridges Unity to a Java NFC plugin on Android. Awake attaches the plugin to the current
 * activity, asks whether NFC is supported and, if it is, polls the plugin every half second for
 * queued records. Each record arrives as a byte array: the first byte becomes a Version and the
 * rest becomes the payload passed to AddRecord. OnDestroy stops polling, detaches the plugin and
 * releases both Java objects. ReaderCount and GetReaders follow the support flag set in Awake.
 */
using System;
using System.Timers;
using Nfc.Internal;
using UnityEngine;
using UnityEngine.Scripting;
using Object = UnityEngine.Object;

namespace Nfc.Android
{
	[Preserve]
	[AddComponentMenu("")]
	[NfcPlatformImpl(RuntimePlatform.Android)]
	internal class AndroidNfc : NfcBase
	{
		private AndroidJavaObject activity;
		private AndroidJavaObject nfcPlugin;

		/// <summary>
		/// The single reader entry that GetReaders returns when NFC is supported; Awake sets its
		/// Status text.
		/// </summary>
		private ReaderStatus[] status = new ReaderStatus[]
		{
			new ReaderStatus
			{
				Implementation = "AndroidNfc",
				Name = "Android",
				Status = "Unknown"
			}
		};

		private ReaderStatus[] emptyStatus = new ReaderStatus[0];

		private bool nfcSupported;

		public override bool HasNfcSupport
		{
			get
			{
				return nfcSupported;
			}
		}

		public override string ImplementationName
		{
			get
			{
				return "AndroidNfc";
			}
		}

		public override int ReaderCount
		{
			get
			{
				if (!nfcSupported)
				{
					return 0;
				}

				return 1;
			}
		}

		protected void Awake()
		{
			base.Awake();

			{
				var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				// The UnityPlayer class handle is only needed to fetch the activity, so it is
				// released straight away.
				player.Dispose();
			}

			nfcPlugin = new AndroidJavaObject("com.galdevel.calmnfc.NfcActivityPlugin");
			nfcPlugin.Call("attachPlugin", activity);

			bool nfc = nfcPlugin.Call<bool>("isNfcSupported");
			Debug.Log("Nfc supported: " + nfc);
			nfcSupported = nfc;

			status[0].Status = nfcSupported ? "Nfc available" : "Nfc not available";

			if (nfcSupported)
			{
				InvokeRepeating("CheckNfc", .5f, .5f);
			}
		}

		protected void OnDestroy()
		{
			base.OnDestroy();
			// Stops the repeating CheckNfc calls before the plugin is detached and released.
			CancelInvoke();

			if (nfcPlugin != null)
			{
				nfcPlugin.Call("detachPlugin");
				nfcPlugin.Dispose();
				nfcPlugin = null;
			}

			if (activity != null)
			{
				activity.Dispose();
				activity = null;
			}
		}

		private void CheckNfc()
		{
			try
			{
				if (nfcPlugin != null)
				{
					AndroidJavaObject record = nfcPlugin.Call<AndroidJavaObject>("popRecord");
					// Both the wrapper and its raw pointer are checked, since the wrapper may hold
					// a null Java reference.
					if (record != null && record.GetRawObject() != IntPtr.Zero)
					{
						byte[] data = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(record.GetRawObject());

						if (data != null && data.Length > 0)
						{
							// For example, a 5-byte array gives a version from data[0] and a
							// 4-byte payload from data[1..4]. A 1-byte array gives an empty
							// payload.
							Version version = (Version)data[0];
							byte[] payload = new byte[data.Length - 1];
							Buffer.BlockCopy(data, 1, payload, 0, data.Length - 1);

							Debug.Log("[Nfc] Reading " + payload.Length + " bytes from Java!");

							AddRecord(new NfcRecord(version, payload));
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public override ReaderStatus[] GetReaders()
		{
			if (nfcSupported)
			{
				return status;
			}
			else
			{
				return emptyStatus;
			}
		}
	}
}
