/*
 * Base component for platform NFC readers. Subclasses report the support flag, name, reader count
 * and statuses, and they push scans through AddRecord and reader changes through OnReadersUpdated.
 * AddRecord queues the raw record for the Nfc front end to count and pop. It then broadcasts a
 * decoded, valid record on the shared Nfc channel and finally invokes the scan callbacks.
 * Exceptions thrown by subscribers are logged rather than passed on.
 */
using UnityEngine;
using CalmCentral;
using System.Collections.Generic;
using System;

namespace Nfc.Internal
{
    [AddComponentMenu("")]
    internal abstract class NfcBase : MonoBehaviour
    {
        /// <summary>
        /// Protected so that subclasses can read or change it; it starts at V2.
        /// </summary>
        protected Version UsedVersion = Version.VERSION_V2;

        /// <summary>
        /// The V1 message carries { ProductValue, ProductCode }, and the V2/V3 message carries {
        /// ToyType, ToyCode }.
        /// </summary>
        private const int NFC_SCAN_V1_MSG_ID = 1;
        private const int NFC_SCAN_V2_V3_MSG_ID = 2;

        /// <summary>
        /// FIFO with no size limit; records stay until they are popped or ClearRecords runs.
        /// </summary>
        private Queue<NfcRecord> records = new Queue<NfcRecord>();
        private NewTagScanned tagScannedCallback;
        private NfcCallback readersUpdatedInvoker;

        public event NfcCallback ReadersUpdated {
            add {
                readersUpdatedInvoker += value;
            }
            remove { 
                readersUpdatedInvoker -= value; 
            }
        }
        
        public abstract bool HasNfcSupport { get; }

        public abstract string ImplementationName { get; }
        
        public abstract int ReaderCount { get; }

        public abstract ReaderStatus[] GetReaders();

        /// <summary>
        /// Keeps the component alive across scene loads.
        /// </summary>
        protected void Awake()
        {
            // make sure the component doesn't get destroyed
            DontDestroyOnLoad(this);
        }

        protected void OnDestroy()
        {
        }

        public void ClearRecords()
        {
            records.Clear();
        }

        public NfcRecord PopRecord()
        {
            if (records.Count > 0)
                return records.Dequeue();
            return null;
        }

        public int GetRecordCount()
        {
            return (records != null) ? records.Count : 0;
        }

        public void RegisterCallback(NewTagScanned callback)
        {
            tagScannedCallback += callback;
        }

        public void UnregisterCallback(NewTagScanned callback)
        {
            tagScannedCallback -= callback;
        }

        protected void AddRecord(NfcRecord record)
        {
            // Enqueued first, so a scan callback already finds this record in the queue.
            records.Enqueue(record);

            // we only need to broadcast the data once. We will
            // parse it into v1 and v2 data depending on what it is
            // and broadcast that.
            ComUser user = Nfc.nfcUser;
            ComChannel channel = Nfc.nfcChannel;
            // A null channel, a failed decode or an invalid check skips only the broadcast; the
            // record stays queued and callbacks still run.
            if (channel != null)
            {
                NfcRecordDecoder.DecodedRecord d = NfcRecordDecoder.Decode(record);
                if (d != null && d.Valid)
                {
                    if (d.Version == Version.VERSION_V1)
                    {
                        NfcRecordDecoder.DecodedV1 v1 = d as NfcRecordDecoder.DecodedV1;
                        channel.Broadcast(user, NFC_SCAN_V1_MSG_ID, new object[] { v1.ProductValue, v1.ProductCode });
                    }
                    else if (d.Version == Version.VERSION_V2 || d.Version == Version.VERSION_V3)
                    {
                        NfcRecordDecoder.DecodedV2 v2 = d as NfcRecordDecoder.DecodedV2;
                        channel.Broadcast(user, NFC_SCAN_V2_V3_MSG_ID, new object[] { v2.ToyType, v2.ToyCode });
                    }
                }
            }

            // Reads the delegate into a local once, so an unsubscribe made between the null check
            // and the call cannot null it.
            NewTagScanned callback = tagScannedCallback;
            if (callback != null)
            {
                try
                {
                    // The whole multicast call sits inside one try, so an exception from one
                    // subscriber skips the subscribers after it.
                    callback(record);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        protected void OnReadersUpdated()
        {
            try
            {
                // Like the scan callback, an exception from one handler is logged and ends this
                // round of calls.
                NfcCallback callback = readersUpdatedInvoker;
                if (callback != null)
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
