/*
 * Mutes or unmutes the default multimedia playback device through Windows Core Audio. This is done
 * only in the Windows editor or player, and not on XP or Vista. Exceptions from the device call
 * are logged as a warning followed by the exception itself, and are not rethrown to the caller.
 */
using System;
using UnityEngine;
using WindowsCoreAudio;
namespace VolumeControl
{
	/// <sumamry>VolumeManager for [Windows standalone].</summary>
	public static class VolumeManager
	{
		/// <sumamry>Mutes the system sound.</summary>
		public static void MuteSystemSounds()
		{
			if (IsSupported())
			{
				try
				{
					MuteSystemDevice(true);
				}
				catch (Exception e)
				{
					Debug.LogWarning("Exception when trying to mute system sound!");
					Debug.LogException(e);
				}
			}
		}

		/// <sumamry>Unmutes the system sound.</summary>
		public static void UnmuteSystemSounds()
		{
			if (IsSupported())
			{
				try
				{
					MuteSystemDevice(false);
				}
				catch (Exception e)
				{
					Debug.LogWarning("Exception when trying to unmute system sound!");
					Debug.LogException(e);
				}
			}
		}

		/// <sumamry>Verifies that the volume control is supported on the current hardware.</summary>
		private static bool IsSupported()
		{
			bool result = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;
			if (result)
			{
				string os = SystemInfo.operatingSystem;
				// The OS is detected by substring matches on SystemInfo.operatingSystem; any other
				// Windows string counts as supported.
				bool isWindowsXp = os.Contains("Windows XP");
				bool isWindowsVista = os.Contains("Windows Vista");
				result = !(isWindowsXp || isWindowsVista);
			}
			return result;
		}

		private static void MuteSystemDevice(bool mute)
		{
			// A new enumerator and device are fetched on each call, so a change of default device
			// is followed.
			MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
			// eRender with eMultimedia selects the default playback endpoint for the multimedia
			// role.
			MMDevice device = enumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
			device.AudioEndpointVolume.Mute = mute;
		}
	}
}
