/*
 * Static front end for one NFC reader component that is chosen when the class is first used. The
 * static constructor first registers a CalmCentral user and finds or creates the NFC channel,
 * which NfcBase.AddRecord reads when it broadcasts scans. It then builds the implementation by
 * searching the loaded assemblies for a concrete NfcBase subclass whose NfcPlatformImplAttribute
 * lists the running platform, and uses EmptyNfcImpl when none matches. Every public member
 * forwards to that one component, so polling, popping, reader status and both kinds of
 * subscription share its single queue and callback lists.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using CalmCentral;
using Nfc.Internal;

namespace Nfc
{
	[CommunicationInitializerAttribute]
	public static class Nfc 
	{

		private const string COM_MODULE_NAME = "NfcModule";
		private const string NFC_CHANNEL_NAME = "NFC";
		/// <summary>
		/// Internal so that NfcBase.AddRecord can read them; a failed registration is only logged
		/// and startup continues.
		/// </summary>
		internal static ComUser nfcUser;
		internal static ComChannel nfcChannel;

		private static GameObject nfcGameObject;
		private static NfcBase impl;

		public static bool HasNfcSupport
		{
			// False both when no implementation exists and when the implementation reports none,
			// which is always the case for the EmptyNfcImpl fallback.
			get { return (impl != null) && impl.HasNfcSupport; }
		}

		public static int ReaderCount
		{
			get { return impl.ReaderCount; }
		}

		static Nfc ()
		{
			nfcUser = Communicator.RegisterUser(COM_MODULE_NAME, null);
			if (nfcUser == null)
				Debug.LogError("Unable to register NFC into the CalmCentral communication system.");

			nfcChannel = Communicator.FindOrCreateChannel(NFC_CHANNEL_NAME);

            // Runs after the user and channel are set, so they are ready before any record can
            // arrive.
            CreateImplementation();
		}

        public static int Poll()
        {
            // Counts queued records without removing any; use PopRecord to drain them.
            return impl.GetRecordCount();
        }

        public static NfcRecord PopRecord()
        {
            // Returns null once the queue is empty.
            return impl.PopRecord();
        }

        public static ReaderStatus[] GetReaderStatus()
        {
            return impl.GetReaders();
        }

        public static void SubscribeReadEvents(NewTagScanned tagScannedCallback)
        {
            impl.RegisterCallback(tagScannedCallback);
        }

        public static void UnsubscribeReadEvents(NewTagScanned tagScannedCallback)
        {
            impl.UnregisterCallback(tagScannedCallback);
        }

        /// <summary>
        /// Handlers are stored on the component and are raised from NfcBase.OnReadersUpdated.
        /// </summary>
        public static event NfcCallback ReadersUpdated {
            add {
                impl.ReadersUpdated += value;
            }
            remove {
                impl.ReadersUpdated -= value;
            }
        }

        private static void CreateImplementation()
        {
            Type type = FindImplementationType();
            if (type == null)
            {
                RuntimePlatform platform = Application.platform;
                Debug.LogWarning("Unable to find NFC implementation for current platform: " + platform);
                type = typeof(EmptyNfcImpl);
            }

            nfcGameObject = new GameObject("_NFCInterface");
            // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes, and
            // NfcBase.Awake also keeps it across scene loads.
            nfcGameObject.hideFlags = HideFlags.HideAndDontSave;
            impl = nfcGameObject.AddComponent(type) as NfcBase;
        }

        private static Type FindImplementationType()
        {
            try
            {
                Type baseType = typeof(NfcBase);
                RuntimePlatform platform = Application.platform;

                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly assembly in assemblies)
                {
                    // Skips any assembly whose full name contains "Editor" anywhere, plus the
                    // Visual Studio tools assembly.
                    if (assembly.FullName.Contains("Editor") ||
                        assembly.FullName.StartsWith("SyntaxTree.VisualStudio.Unity"))
                        continue;
                    try
                    {
                        Type[] types = GetAssemblyTypes(assembly);
                        foreach (Type type in types)
                        {
                            // Abstract types and generic types cannot be added as a component.
                            if (type.IsAbstract || type.IsGenericType)
                                continue;
                            if (type.IsSubclassOf(baseType))
                            {
                                object[] attribs = type.GetCustomAttributes(typeof(NfcPlatformImplAttribute), false);
                                // Inherit is false, so an attribute on a base class does not
                                // count, and a type with zero or several attributes is ignored.
                                if (attribs != null && attribs.Length == 1)
                                {
                                    NfcPlatformImplAttribute nfcAttrib = attribs[0] as NfcPlatformImplAttribute;
                                    // The first match in assembly order and then type order wins,
                                    // and the search returns at once.
                                    if (nfcAttrib.SupportsPlatform(platform))
                                        return type;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one assembly is logged and the scan moves on to the next
                        // one.
                        Debug.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            return null;
        }

        private static Type[] GetAssemblyTypes(Assembly assembly)
        {
            try
            {
                // GetTypes throws ReflectionTypeLoadException when some types fail to load, and
                // ex.Types then holds the loaded types with null entries for the rest.
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                Type[] types = ex.Types;
                List<Type> validTypes = new List<Type>();
                for (int i = 0; i < types.Length; i++)
                {
                    try
                    {
                        // Drops the null entries and any type from another assembly; touching a
                        // type can itself throw, so each check is guarded.
                        if (types[i] != null && types[i].Assembly == assembly)
                            validTypes.Add(types[i]);
                    }
                    catch { }
                }

                return validTypes.ToArray();
            }
        }
	}
}
