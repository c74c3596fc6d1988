using UnityEngine;
using System;

namespace Nfc
{
    /// <summary>
    /// Every nfc implementation must have one or more of these attributes. The @see Nfc 
    /// class will attempt to find a subclass of the NfcBase abstract with one of these 
    /// attributes that matches the current running platform.
    /// The NFC class looks at all assemblies and finds the first class type
    /// that subclasses NfcBase and is assigned to the platform.
    /// </summary>
    internal sealed class NfcPlatformImplAttribute : Attribute
    {
        private readonly RuntimePlatform[] platforms;

        public RuntimePlatform[] Platforms
        {
            get { return platforms; }
        }

        public NfcPlatformImplAttribute(RuntimePlatform platform) : this(new RuntimePlatform[] { platform }) { }

        public NfcPlatformImplAttribute(RuntimePlatform platform1, RuntimePlatform platform2) : 
            this(new RuntimePlatform[] { platform1, platform2 }) { }

        public NfcPlatformImplAttribute(RuntimePlatform platform1, RuntimePlatform platform2, RuntimePlatform platform3) : 
            this(new RuntimePlatform[] { platform1, platform2, platform3 }) { }

        public NfcPlatformImplAttribute(params RuntimePlatform[] platforms)
        {
            this.platforms = platforms;
        }

        /// <summary>
        /// Returns true if the impl provides support for the platform.
        /// </summary>
        public bool SupportsPlatform(RuntimePlatform platform)
        {
            for (int i = 0; i < platforms.Length; i++)
            {
                if (platforms[i] == platform)
                    return true;
            }
            return false;
        }
    }
}
