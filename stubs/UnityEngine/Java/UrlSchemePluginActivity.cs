// Part of the Unity stand-in: stands in for the Java class com.galdevel.urlschemeplugin.UrlSchemePluginActivity, the game's
// Android URL-scheme plug-in (its Java side is not here); AndroidJavaClass finds it by that name. It answers from what the
// host says is installed on the device and records the launches.
//
// Host settings (plain statics; EngineHost.Reset does not touch them):
//   UrlSchemePluginActivity.InstalledSchemes  the URL schemes that installed apps handle (default: none).
//   UrlSchemePluginActivity.LauncherMessage   the message this app was started with by the launcher (default null: none).
//   UrlSchemePluginActivity.Opened            the apps opened, a line per launch: "<scheme> <message>".
using System.Collections.Generic;

namespace com.galdevel.urlschemeplugin
{
	public partial class UrlSchemePluginActivity
	{
		public static readonly HashSet<string> InstalledSchemes = new HashSet<string>();
		public static string LauncherMessage;
		public static readonly List<string> Opened = new List<string>();

		public static string GetLauncherMessage()
		{
			return LauncherMessage;
		}

		public static bool IsInstalled(string urlQuery)
		{
			return urlQuery != null && InstalledSchemes.Contains(urlQuery);
		}

		/// <summary>Starts the app that handles the scheme, handing it the message; false when none is installed.</summary>
		public static bool OpenLauncher(string urlQuery, string message)
		{
			if (!IsInstalled(urlQuery)) return false;
			Opened.Add(urlQuery + " " + message);
			return true;
		}
	}
}
