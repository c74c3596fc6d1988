using System;
using System.Collections.Generic;

using CytaZa;

namespace Nfc.ScriptingNodes
{
    /// <summary>
    /// A NFC scan event implementation.
    /// </summary>
    [ScriptNodeAttribute("Events/NFC/NFC Scan Event", "An event that occurs when a NFC chip has been scenned.")]
    public class NfcScanScriptEvent : ScriptEvent
    {
        /// <summary>
        /// Initializes the node.
        /// </summary>
        protected override void OnInit(bool stage)
        {
            if (stage)
            {
                // Clear the queue and subscribe to the scan event
                lock (recordQueue)
                    recordQueue.Clear();
                Nfc.SubscribeReadEvents(OnNfcTagScanned);
            }
            base.OnInit(stage);
        }

        /// <summary>
        /// De-initializes the node.
        /// </summary>
        protected override void OnDeinit(bool stage)
        {
            if (stage)
            {
                // Unsubscribe from the scan event and clear the queue
                Nfc.UnsubscribeReadEvents(OnNfcTagScanned);
                lock (recordQueue)
                    recordQueue.Clear();
            }
            base.OnDeinit(stage);
        }

        /// <summary>
        /// Invoked every frame to update any outstanding events.
        /// </summary>
        public override void Update(float dt)
        {
            if (!IsBusy)
            {
                // Attempt to grab a record from the queue
                lock (recordQueue)
                {
                    if (recordQueue.Count > 0)
                    {
                        // Dequeue a record and set the datta and version output
                        NfcRecord record = recordQueue.Dequeue();
                        bytes.Value = record.Data;
                        version.Value = record.Version;
                        OnEventOccured();
                    }
                }
            }
        }

        /// <summary>
        /// Event fired when a scan has occured.
        /// </summary>
        private void OnNfcTagScanned(NfcRecord record)
        {
            // Read queuing flag
            bool queueing = useQueue.GetValue();

            // Make sure no tag has been queued yet, when the node is occupied
            if (!queueing && IsBusy)
                return;

            lock (recordQueue)
            {
                // Clear the queue if queueing isn't enabled
                if (!queueing)
                    recordQueue.Clear();

                // Add the record to the queue
                recordQueue.Enqueue(record);
            }
        }

        /// <summary>
        /// The queue flag.
        /// </summary>
        [ScriptPortAttribute("useQueue", "If a queue should be used for scan events, to make sure none is missed.")]
        private InputPort<bool> useQueue = new InputPort<bool>(true);

        /// <summary>
        /// The scanned bytes.
        /// </summary>
        [ScriptPortAttribute("bytes", "The raw bytes of the NFC scan.")]
        private OutputPort<byte[]> bytes = new OutputPort<byte[]>();

        /// <summary>
        /// The scanned version.
        /// </summary>
        [ScriptPortAttribute("version", "The detected tag version.")]
        private OutputPort<Version> version = new OutputPort<Version>();

        /// <summary>
        /// The record queue.
        /// </summary>
        private Queue<NfcRecord> recordQueue = new Queue<NfcRecord>();
    }
}
