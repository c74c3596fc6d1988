/*
 * Checks the CalmCentral message bus and the NFC module by driving them through a Host, whose
 * collected log lines and frame stepping the asserts rely on. Bus tests register users with
 * listeners on named channels and compare what each Listener recorded. NFC tests go through Start,
 * which sets a platform and makes the implementation again. They feed tag bytes by enqueueing them
 * on NfcActivityPlugin.Tags or naming a TagsFile, then advance frames with Host.Frames so the
 * half-second polling picks them up. Results are read through Poll and PopRecord, the NFC channel,
 * read-event subscribers, NfcRecordDecoder and a scanning script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CalmCentral;
using com.galdevel.calmnfc;
using CytaZa;
using Nfc;
using Nfc.Android;
using Nfc.Internal;
using UnityEngine;
using Xunit;
using NfcModule = Nfc.Nfc;
using NfcVersion = Nfc.Version;

namespace Tests
{
    /// <summary>Runs its static constructor when the bus starts: nothing else names it.</summary>
    [CommunicationInitializer]
    internal static class BusStartProbe
    {
        /// <summary>
        /// Setting the flag is all it does, so CalmCentralTests can tell from ProbeStarted whether
        /// the bus ran the classes marked with CommunicationInitializer.
        /// </summary>
        static BusStartProbe()
        {
            CalmCentralTests.ProbeStarted = true;
        }
    }

    /// <summary>CalmCentral, the message bus: users, channels, listening, broadcasting and the initializers.</summary>
    public class CalmCentralTests
    {
        /// <summary>
        /// Static and never reset here: once the probe has set it, it stays true for the rest of
        /// the process.
        /// </summary>
        internal static bool ProbeStarted;

        /// <summary>
        /// Records what reaches it as strings the tests can compare. With Throw set, numbered
        /// messages throw before anything is recorded; named messages record only their name.
        /// </summary>
        internal sealed class Listener : IComChannelListener
        {
            public readonly List<string> Got = new List<string>();
            public bool Throw;

            public void OnComMessageReceived(ComChannel channel, ComUser sender, int messageID, object[] args)
            {
                if (Throw) throw new InvalidOperationException("listener failed");
                // For channel BusTest, sender BusTest.Mute, ID 7 and arguments x and 2 this gives
                // "BusTest BusTest.Mute 7 x,2". With no arguments the line ends in a space, as in
                // "BusTest BusTest.A 8 ".
                Got.Add(channel.Name + " " + sender.Name + " " + messageID + " " + string.Join(",", args));
            }

            public void OnComMessageReceived(ComChannel channel, ComUser sender, string messageName, object[] args)
            {
                Got.Add(messageName);
            }
        }

        [Fact]
        public void BroadcastsReachEveryListenerOfTheChannelUntilItLeavesOrUnregisters()
        {
            using (Host host = new Host())
            {
                Listener a = new Listener(), b = new Listener(), failing = new Listener { Throw = true };
                ComUser userA = Communicator.RegisterUser("BusTest.A", a);
                ComUser userB = Communicator.RegisterUser("BusTest.B", b);
                ComUser userF = Communicator.RegisterUser("BusTest.F", failing);
                // A user may be registered without a listener object; it can still listen and
                // send, and a broadcast on a channel it listens to is expected to pass it by
                // without error.
                ComUser mute = Communicator.RegisterUser("BusTest.Mute", null);
                // A second registration of a name already taken gives null rather than a user; the
                // next line expects the same for an empty name.
                Assert.Null(Communicator.RegisterUser("BusTest.A", b));
                Assert.Null(Communicator.RegisterUser("", b));

                ComChannel channel = Communicator.FindOrCreateChannel("BusTest");
                // Asking again for the same name is expected to give the very same channel object.
                Assert.Same(channel, Communicator.FindOrCreateChannel("BusTest"));
                // The failing listener shares the channel with userA. The test goes on and a still
                // receives message 7, while the exception ends up in the log, so a listener's
                // exception is logged rather than passed out of Broadcast.
                Communicator.ListenToChannel(userF, channel);
                Communicator.ListenToChannel(userA, channel);
                // Joining twice is expected to change nothing: a.Got ends with one entry for
                // message 7, not two.
                Communicator.ListenToChannel(userA, channel);
                Communicator.ListenToChannel(mute, channel);
                // Message 9 goes to a channel nobody here listens to, so no listener records it.
                Communicator.FindOrCreateChannel("BusTest.Other").Broadcast(mute, 9, new object[0]);
                channel.Broadcast(mute, 7, new object[] { "x", 2 });

                // One delivery per listener, none to the other channel's or to a user not listening; a failing listener is logged.
                Assert.Equal(new[] { "BusTest BusTest.Mute 7 x,2" }, a.Got);
                Assert.Empty(b.Got);
                Assert.Contains("Exception: InvalidOperationException: listener failed", host.Log);

                // After userA leaves and userB joins, only b records message 8. Unregistering
                // userB then keeps message 9 from anyone, so a still holds its single entry.
                Communicator.UnlistenToChannel(userA, channel);
                Communicator.ListenToChannel(userB, channel);
                channel.Broadcast(userA, 8, new object[0]);
                Communicator.UnregisterUser(userB);
                channel.Broadcast(userA, 9, new object[0]);
                Assert.Single(a.Got);
                Assert.Equal(new[] { "BusTest BusTest.A 8 " }, b.Got);

                // An unregistered user's name is free again.
                ComUser again = Communicator.RegisterUser("BusTest.B", b);
                Assert.NotNull(again);
                // Communicator is used through static calls, so the remaining users are
                // unregistered by hand; userB was already unregistered and its name now belongs to
                // again.
                foreach (ComUser user in new[] { userA, userF, mute, again }) Communicator.UnregisterUser(user);
            }
        }

        [Fact]
        public void TheBusStartRunsTheCommunicationInitializers()
        {
            using (Host host = new Host())
            {
                // The test expects that reaching the bus once inside a fresh Host is enough for
                // the initializer class's static constructor to have run.
                Communicator.FindOrCreateChannel("BusTest");
                Assert.True(ProbeStarted);
            }
        }
    }

    /// <summary>NFC: the platform's implementation, the Android plug-in polled through the Java stand-ins, the bus and the script event.</summary>
    public class NfcTests
    {
        /// <summary>
        /// The first byte of each tag is the version and the rest is the payload: four bytes for V1
        /// and twelve for V2.
        /// </summary>
        private static readonly byte[] V1 = { 0x01, 0x78, 0x56, 0x34, 0x12 };
        private static readonly byte[] V2 = { 0x02, 0x01, 0x00, 0x34, 0x12, 0x78, 0x56, 0x34, 0x12, 0x0a, 0x0b, 0x0c, 0xde };
        /// <summary>
        /// V3 is V2's payload behind version byte 3, with twelve zero bytes added, giving a 24-byte
        /// payload.
        /// </summary>
        private static readonly byte[] V3 = V2.Skip(1).Prepend((byte)0x03).Concat(new byte[12]).ToArray();

        /// <summary>The program's start again on a platform: a clean engine, then the implementation made as Nfc's static
        /// constructor (run once a process, when the bus starts) makes it.</summary>
        private static Host Start(RuntimePlatform platform, bool deviceHasNfc = true)
        {
            // The runtime runs a static constructor at most once, so forcing it here means Nfc's
            // own start work is done before this Host exists. The reflective CreateImplementation
            // call below then makes the implementation for the platform set just before it.
            RuntimeHelpers.RunClassConstructor(typeof(NfcModule).TypeHandle);
            Host host = new Host();
            EngineHost.Platform = platform;
            NfcActivityPlugin.DeviceHasNfc = deviceHasNfc;
            // Platform, NFC flag and an empty tag queue must be in place before
            // CreateImplementation runs; the queue is static and may still hold tags from an
            // earlier test.
            NfcActivityPlugin.Tags.Clear();
            typeof(NfcModule).GetMethod("CreateImplementation", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            return host;
        }

        private static NfcRecord Record(byte[] tag)
        {
            // Splits raw tag bytes the same way the tags are built: V1 becomes a record of version
            // 1 with its four payload bytes.
            return new NfcRecord((NfcVersion)tag[0], tag.Skip(1).ToArray());
        }

        [Fact]
        public void TheImplementationIsAndroidNfcOnAndroidAndTheEmptyOneElsewhere()
        {
            using (Host host = Start(RuntimePlatform.Android))
            {
                Assert.IsType<AndroidNfc>(UnityEngine.Object.FindObjectOfType<NfcBase>());
                // On Android exactly one reader is reported, and its Implementation names the
                // class.
                Assert.Equal("AndroidNfc", Assert.Single(NfcModule.GetReaderStatus()).Implementation);
            }
            using (Host host = Start(RuntimePlatform.WindowsPlayer))
            {
                Assert.IsType<EmptyNfcImpl>(UnityEngine.Object.FindObjectOfType<NfcBase>());
                Assert.False(NfcModule.HasNfcSupport);
                Assert.Equal(0, NfcModule.ReaderCount);
                Assert.Empty(NfcModule.GetReaderStatus());
                // Elsewhere the empty implementation reports no support and no readers, and the
                // only log line is the warning naming the platform.
                Assert.Equal(new[] { "Warning: Unable to find NFC implementation for current platform: WindowsPlayer" }, host.Log);
            }
        }

        [Fact]
        public void ReaderStatusFollowsTheDevicesNfcAndReadersUpdatedReachesSubscribers()
        {
            using (Host host = Start(RuntimePlatform.Android))
            {
                Assert.True(NfcModule.HasNfcSupport);
                Assert.Equal(1, NfcModule.ReaderCount);
                ReaderStatus reader = Assert.Single(NfcModule.GetReaderStatus());
                // With the device's NFC on, the single reader is named Android with status Nfc
                // available.
                Assert.Equal(("Android", "Nfc available"), (reader.Name, reader.Status));

                int updates = 0;
                NfcCallback counting = () => updates++, failing = () => throw new InvalidOperationException("handler failed");
                NfcModule.ReadersUpdated += counting;
                NfcModule.ReadersUpdated += failing;
                // OnReadersUpdated is non-public on NfcBase, so it is raised through reflection on
                // the implementation found in the scene. The first raise reaches both handlers:
                // counting adds one and failing's exception is logged. After both are removed, the
                // second raise leaves the count at one.
                MethodInfo raise = typeof(NfcBase).GetMethod("OnReadersUpdated", BindingFlags.Instance | BindingFlags.NonPublic);
                raise.Invoke(UnityEngine.Object.FindObjectOfType<NfcBase>(), null);
                NfcModule.ReadersUpdated -= counting;
                NfcModule.ReadersUpdated -= failing;
                raise.Invoke(UnityEngine.Object.FindObjectOfType<NfcBase>(), null);
                Assert.Equal(1, updates);
                Assert.Contains("Exception: InvalidOperationException: handler failed", host.Log);
            }
            using (Host host = Start(RuntimePlatform.Android, deviceHasNfc: false))
            {
                // With the device's NFC off, 60 frames (two polling periods) bring nothing from
                // the queued tag. Poll gives 0 and the only log line is the support report.
                NfcActivityPlugin.Tags.Enqueue(V1);
                Host.Frames(60);
                Assert.False(NfcModule.HasNfcSupport);
                Assert.Equal(0, NfcModule.ReaderCount);
                Assert.Empty(NfcModule.GetReaderStatus());
                Assert.Equal(0, NfcModule.Poll());
                Assert.Equal(new[] { "Nfc supported: False" }, host.Log);
            }
        }

        [Fact]
        public void ScannedTagsArePolledEveryHalfSecondAndPulledByPollAndPopRecord()
        {
            // The file holds the V1 bytes as hex text and then a blank line. The test expects that
            // tag at the first poll and the queued V2 at the second.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "01 78 56 34 12\n\n");
            NfcActivityPlugin.TagsFile = file;
            try
            {
                using (Host host = Start(RuntimePlatform.Android))
                {
                    NfcActivityPlugin.Tags.Enqueue(V2);
                    // Polling runs every half second, which is 30 frames. After 29 frames nothing
                    // has arrived, the 30th brings one record and 30 more bring the second. Poll
                    // counts every record still waiting, so it reads 2 before anything is popped.
                    Host.Frames(29);
                    Assert.Equal(0, NfcModule.Poll());
                    Host.Frames(1);
                    Assert.Equal(1, NfcModule.Poll());
                    Host.Frames(30);
                    Assert.Equal(2, NfcModule.Poll());

                    // PopRecord hands records out oldest first and gives null once none are left.
                    NfcRecord first = NfcModule.PopRecord(), second = NfcModule.PopRecord();
                    Assert.Equal((NfcVersion.VERSION_V1, NfcVersion.VERSION_V2), (first.Version, second.Version));
                    Assert.Equal(V1.Skip(1), first.Data);
                    Assert.Equal(V2.Skip(1), second.Data);
                    Assert.Null(NfcModule.PopRecord());
                    // Twelve is V2's length without its version byte.
                    Assert.Contains("[Nfc] Reading 12 bytes from Java!", host.Log);
                }
            }
            finally
            {
                // TagsFile is static, so it is cleared before the file is deleted to keep the
                // temporary path out of later tests.
                NfcActivityPlugin.TagsFile = null;
                File.Delete(file);
            }
        }

        [Fact]
        public void AValidScanIsBroadcastOnTheNfcChannelAndEveryScanHandedToSubscribers()
        {
            using (Host host = Start(RuntimePlatform.Android))
            {
                CalmCentralTests.Listener listener = new CalmCentralTests.Listener();
                ComUser user = Communicator.RegisterUser("NfcTest", listener);
                Communicator.ListenToChannel(user, Communicator.FindOrCreateChannel("NFC"));
                List<NfcRecord> scanned = new List<NfcRecord>();
                NfcModule.SubscribeReadEvents(scanned.Add);

                // badChecksum is V2 with its last byte set to 0, and shortV1 is V1 one byte short.
                byte[] badChecksum = V2.Take(12).Append((byte)0).ToArray();
                byte[] shortV1 = { 0x01, 0x78, 0x56, 0x34 };
                foreach (byte[] tag in new[] { V1, V2, badChecksum, shortV1, V3 }) NfcActivityPlugin.Tags.Enqueue(tag);
                // Five polls of half a second each, one tag per poll.
                Host.Frames(150);
                Communicator.UnregisterUser(user);

                // Only tags that decode as valid go on the NFC channel, sent by NfcModule. V1 goes
                // with ID 1, its product value 0x12345678 (305419896) and its code. V2 and V3 go
                // with ID 2, toy type 0x1234 (4660) and toy code 0x0c0b0a12345678. The bad
                // checksum and the short V1 are not broadcast.
                Assert.Equal(new[] { "NFC NfcModule 1 305419896,U6HE2D", "NFC NfcModule 2 4660,3389837603526264", "NFC NfcModule 2 4660,3389837603526264" }, listener.Got);
                // Subscribers get every scan, valid or not, in order: payloads of 4, 12, 12, 3 and
                // 24 bytes.
                Assert.Equal(new[] { 4, 12, 12, 3, 24 }, scanned.Select(r => r.Data.Length));
            }
        }

        [Fact]
        public void DecodeGivesV1ProductsAndV2V3ToysCheckedByTheirChecksum()
        {
            NfcRecordDecoder.DecodedV1 v1 = Assert.IsType<NfcRecordDecoder.DecodedV1>(NfcRecordDecoder.Decode(Record(V1)));
            // The four payload bytes 78 56 34 12 are read low byte first, giving 0x12345678.
            Assert.Equal((true, 0x12345678u, "U6HE2D"), (v1.Valid, v1.ProductValue, v1.ProductCode));

            foreach (byte[] tag in new[] { V2, V3 })
            {
                NfcRecordDecoder.DecodedV2 v2 = Assert.IsType<NfcRecordDecoder.DecodedV2>(NfcRecordDecoder.Decode(Record(tag)));
                // Payload bytes 01 00 give encoding 1 and 34 12 give toy type 0x1234, low byte
                // first. The trailing zero bytes of V3 leave every field as in V2.
                Assert.Equal(((NfcVersion)tag[0], true, (ushort)1, (ushort)0x1234, 0x0c0b0a12345678UL), (v2.Version, v2.Valid, v2.Encoding, v2.ToyType, v2.ToyCode));
            }
            // Changing only the last byte of V2 from 0xde to 0xdf makes Valid false.
            Assert.False(NfcRecordDecoder.Decode(Record(V2.Take(12).Append((byte)0xdf).ToArray())).Valid);

            // Bytes 4 to 10 are the toy code, low byte first: a high byte of 0x80 stays in its place.
            byte[] high = { 0x02, 0x01, 0x00, 0x34, 0x12, 0x78, 0x56, 0x34, 0x92, 0x00, 0x00, 0x00, 0xed };
            // Toy code bytes 78 56 34 92 00 00 00 give 0x92345678 as an unsigned value, and the
            // last byte 0xed is accepted as its checksum.
            NfcRecordDecoder.DecodedV2 highCode = (NfcRecordDecoder.DecodedV2)NfcRecordDecoder.Decode(Record(high));
            Assert.Equal((true, 0x92345678UL), (highCode.Valid, highCode.ToyCode));
        }

        [Fact]
        public void DecodeGivesNothingForOtherVersionsAndBadLengths()
        {
            // In order: V1 with 3 and with 5 payload bytes, a version byte alone, V2 with 11, V3
            // with 23 and with 4, version 0, and version 4 with a V2 payload. Each of these, and a
            // null record, gives null.
            byte[][] tags =
            {
                new byte[] { 0x01, 0x78, 0x56, 0x34 }, V1.Append((byte)0).ToArray(), new byte[] { 0x01 },
                V2.Take(12).ToArray(), V3.Take(24).ToArray(), new byte[] { 0x03, 1, 2, 3, 4 },
                new byte[] { 0x00, 0x78, 0x56, 0x34, 0x12 }, V2.Skip(1).Prepend((byte)4).ToArray(),
            };
            foreach (byte[] tag in tags) Assert.Null(NfcRecordDecoder.Decode(Record(tag)));
            Assert.Null(NfcRecordDecoder.Decode(null));
        }

        /// <summary>
        /// The scan event writes the tag's payload to the local tag and triggers a log of its
        /// version, then a 0.75 s pause. QUEUE is replaced with true or false both in useQueue and
        /// in the message, so each line names the script that logged it.
        /// </summary>
        private const string ScanScript = @"<stage index=0 name=""Main"">
<localvar name=""tag"" type=System.Byte[] public=0>null</localvar>
{
type=Nfc.ScriptingNodes.NfcScanScriptEvent
id=1
event=1
useQueue=QUEUE
onEvent=T:2
bytes=O:@tag
}
{
type=CytaZa.PrintLogArgScriptAction
id=2
message=""QUEUE {0}""
arg=1_version
onFinished=T:3
}
{
type=CytaZa.PauseScriptAction
id=3
pauseTime=0.75
}
</stage>";

        [Fact]
        public void NfcScanEventFiresInARunningScriptWithTheTagsBytesAndVersionQueuedOrNot()
        {
            using (Host host = Start(RuntimePlatform.Android))
            {
                ScriptComponent queued = Host.Run(Host.Asset(ScanScript.Replace("QUEUE", "true")));
                ScriptComponent latest = Host.Run(Host.Asset(ScanScript.Replace("QUEUE", "false")));
                foreach (byte[] tag in new[] { V1, V2, V3 }) NfcActivityPlugin.Tags.Enqueue(tag);

                // Tags come in at 0.5, 1 and 1.5 s; each event run holds the event for 0.75 s, during which the
                // second tag comes in: the queueing event keeps it for later, the other one drops it.
                Host.Frames(200);
                // At 0.5 s both scripts log V1 and stay busy until 1.25 s. V2 comes at 1 s: the
                // queueing script keeps it, runs it at 1.25 s and is busy until 2 s, while the
                // other drops it. V3 comes at 1.5 s: it runs at once in the free script and waits
                // until 2 s in the queueing one. Lines from the NFC module itself are filtered
                // out.
                Assert.Equal(new[] { "true VERSION_V1", "false VERSION_V1", "true VERSION_V2", "false VERSION_V3", "true VERSION_V3" }, host.Log.Where(l => !l.StartsWith("[Nfc]") && !l.StartsWith("Nfc")));
                Assert.Equal(V3.Skip(1), latest.Script.GetStage(0).FindVariable<byte[]>("tag").Value);
                // Both scripts end with V3's payload in tag.
                Assert.Equal(V3.Skip(1), queued.Script.GetStage(0).FindVariable<byte[]>("tag").Value);
            }
        }
    }
}
