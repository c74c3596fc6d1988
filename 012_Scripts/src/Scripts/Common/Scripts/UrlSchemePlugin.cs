/*
 * Static wrapper around an Android Java plugin activity class. Each call creates a new
 * AndroidJavaClass for that class name and invokes one static Java method. These methods read the
 * launch message, check whether an app for a URL query is installed, or open that app with a
 * message.
 */
namespace UrlSchemePlugin
{
	using UnityEngine;

	/// <sumamry>UrlScheme wrapper.</summary>
	public class UrlScheme
	{
		private const string UrlSchemeActivityClass = "com.galdevel.urlschemeplugin.UrlSchemePluginActivity";

		/// <summary>
		/// Has no body, so the other methods do not depend on it being called first.
		/// </summary>
		public static void Initialize()
		{
		}

		public static string GetLauncherMessage()
		{
			AndroidJavaClass pluginActivity = new AndroidJavaClass(UrlSchemeActivityClass);
			string message = pluginActivity.CallStatic<string>("GetLauncherMessage");
			return message;
		}

		public static bool HasInstalled(string urlQuery)
		{
			AndroidJavaClass pluginActivity = new AndroidJavaClass(UrlSchemeActivityClass);
			bool launcherfound = pluginActivity.CallStatic<bool>("IsInstalled", urlQuery);
			return launcherfound;
		}

		public static bool OpenLauncher(string urlQuery, string message)
		{
			AndroidJavaClass pluginActivity = new AndroidJavaClass(UrlSchemeActivityClass);
			bool launcherfound = pluginActivity.CallStatic<bool>("OpenLauncher", urlQuery, message);
			return launcherfound;
		}
	}
}
