using UnityEngine;

namespace Nfc.Internal
{
    /// <summary>
    /// This is the default implementation of the @see Nfc.Internal.NfcBase class and 
    /// will be used if there is no other platform specific subclasses in the project.
    /// </summary>
    [AddComponentMenu("")]
    internal class EmptyNfcImpl : NfcBase
    {

        private ReaderStatus[] status = new ReaderStatus[0];

        public override bool HasNfcSupport
        {
            get
            {
                return false;
            }
        }

        public override string ImplementationName
        {
            get
            {
                return "EmptyNfcImpl";
            }
        }

        public override int ReaderCount
        {
            get { return 0; }
        }

        public override ReaderStatus[] GetReaders()
        {
            return status;
        }
    }
}
