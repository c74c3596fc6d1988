using System;

namespace Nfc
{
    /// <summary>
    /// Raw record data. Has two primary fields: Version and Data.
    /// Version will be the supported version (V1, v2 & v3).
    /// Data is the raw data buffer from the tag itself.
    /// </summary>
    public class NfcRecord 
    {
        public Version Version; 
        public byte[] Data;

        public NfcRecord (Version v, byte[] d) 
        {  
            this.Version = v;
            Data = d;
        }
    }

}
