/*
 * A nested timing profiler. BeginRoot and EndRoot bracket one run, and matched BeginSample and
 * EndSample pairs inside it walk a tree of named entries under the current one, adding ticks and
 * run counts to each. Entries come from a pre-filled queue and fall back to new allocations when
 * it runs out. Summarize writes the whole tree as a fixed-width table to a file. Calls to the
 * conditional methods are dropped unless CALMPROF_ENABLE is defined, and samples only record
 * between BeginRoot and EndRoot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace CytaZa
{
    internal static class InternalProfiler
    {
        /// <summary>
        /// Size of the entry pool filled by Initialize; samples beyond this many distinct entries
        /// allocate with new.
        /// </summary>
        private const int PreAllocatedEntries = 100000;
        /// <summary>
        /// Nesting in the summary is shown as one space per depth level.
        /// </summary>
        private const char TabCharacter = ' ';
        private const int TabCharsPerLevel = 1;


        /// <summary>
        /// Initialize is conditional, so without CALMPROF_ENABLE root and the pool stay null.
        /// </summary>
        static InternalProfiler()
        {
            root = null;
            availableEntries = null;
            current = null;
            maxNameLength = 0;

            Initialize();
        }

        /// <summary>
        /// ConditionalAttribute to only call this when the profiler is enabled.
        /// </summary>
        [Conditional("CALMPROF_ENABLE")]
        private static void Initialize()
        {
            // Create root entry
            root = new Entry();
            // The root entry is never printed, but GetLongestEntryName still measures its name.
            root.name = "root";

            // Pre-allocate entries
            availableEntries = new Queue<Entry>(PreAllocatedEntries);

            for (int i = 0; i < PreAllocatedEntries; i++)
            {
                availableEntries.Enqueue(new Entry());
            }
        }


        [Conditional("CALMPROF_ENABLE"), DebuggerStepThrough]
        public static void BeginRoot()
        {
            // Reset root values
            current = root;

            // Reset before Start so each run is timed alone, while totalTicks accumulates across
            // runs.
            root.stopwatch.Reset();
            root.stopwatch.Start();
        }

        [Conditional("CALMPROF_ENABLE"), DebuggerStepThrough]
        public static void EndRoot()
        {
            root.stopwatch.Stop();
            root.runCount++;
            root.totalTicks += root.stopwatch.ElapsedTicks;

            // A missing EndSample leaves current on a child entry, which is reported here.
            if (current != root)
            {
                Debug.LogError("Mismatch between the amount of Begin and End samples for profiler.");
            }

            // With current null, BeginSample and EndSample do nothing until the next BeginRoot.
            current = null;
        }

        [Conditional("CALMPROF_ENABLE"), DebuggerStepThrough]
        public static void BeginSample(string sampleName)
        {
            // Samples taken outside a BeginRoot/EndRoot bracket are ignored.
            if (current != null)
            {
                // A name repeated under the same parent reuses its entry, so calling
                // BeginSample("A") twice under root gives one entry with runCount 2.
                Entry entry;

                // Get the child entry
                if (!current.children.TryGetValue(sampleName, out entry))
                {
                    // Create the new entry
                    if (availableEntries.Count > 0)
                        entry = availableEntries.Dequeue();
                    else
                        entry = new Entry();

                    // Store the entry
                    current.children.Add(sampleName, entry);
                    // The parent link is what EndSample follows to step back up the tree.
                    entry.parent = current;
                    entry.name = sampleName;
                }

                // Make this the new current
                current = entry;

                // The stopwatch times only this call; EndSample adds the elapsed time to
                // totalTicks.
                entry.stopwatch.Reset();
                entry.stopwatch.Start();
            }
        }

        [Conditional("CALMPROF_ENABLE"), DebuggerStepThrough]
        public static void EndSample()
        {
            if (current != null)
            {
                current.stopwatch.Stop();
                current.runCount++;
                current.totalTicks += current.stopwatch.ElapsedTicks;

                // Root's parent is null, so an EndSample that closes past root's children ends up
                // here and logs.
                current = current.parent;

                if (current == null)
                {
                    Debug.LogError("Mismatch between the amount of Begin and End samples for profiler.");
                }
            }
        }

        [Conditional("CALMPROF_ENABLE"), DebuggerStepThrough]
        public static void Summarize(string filePath)
        {
            // Starting at -1 puts root's direct children at depth 0, matching the tabIndex used by
            // PrintEntryChilds.
            int maxWidth = GetLongestEntryName(root, -1);
            maxNameLength = maxWidth;

            using (FileStream stream = File.Create(filePath))
            {
                using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
                {
                    PrintLine(writer);

                    string format = "| {0,-" + maxWidth.ToString() + "} | {1,10} | {2,10} | {3,10} | {4,16} | {5,16} | {6,16} |";
                    writer.WriteLine(string.Format(format, "Sample Name", "Percentage", "Self Perc", "Run Count", "Total Time", "Avg Time", "Self Time"));

                    PrintLine(writer);

                    PrintEntryChilds(root, 0, writer);

                    PrintLine(writer);
                    writer.Flush();
                }
            }
        }


        /// <summary>
        /// Returns the widest name plus its indentation in the subtree; for example, a grandchild
        /// "Update" of root measures 6 + 1 = 7.
        /// </summary>
        private static int GetLongestEntryName(Entry entry, int tabIndex)
        {
            // TabIndex is updated inside PrintEntry
            int maxWidth = entry.name.Length + tabIndex;

            foreach (Entry child in entry.children.Values)
            {
                int childWidth = GetLongestEntryName(child, tabIndex + 1);

                if (childWidth > maxWidth)
                {
                    maxWidth = childWidth;
                }
            }

            return maxWidth;
        }

        private static void PrintLine(StreamWriter writer)
        {
            writer.Write('+');
            writer.Write(' ');
            // The dashes span the name column so the border lines up with the header.
            writer.Write(new string('-', maxNameLength));
            writer.WriteLine("-+------------+------------+------------+------------------+------------------+------------------+");
        }

        private static void PrintEntry(Entry entry, int tabIndex, StreamWriter writer)
        {
            writer.Write('|');
            writer.Write(' ');

            // Write spaces for spaced indentation
            if (tabIndex > 0)
            {
                string temp = new string(TabCharacter, tabIndex);
                writer.Write(temp);
            }

            // Calculate total children ticks
            long totalChildTicks = 0;

            foreach (Entry child in entry.children.Values)
            {
                totalChildTicks += child.totalTicks;
            }

            // Self time is the entry's own total minus the totals of its direct children.
            long totalSelfTicks = entry.totalTicks - totalChildTicks;

            // Calculate percentages
            double totalPerc = (entry.totalTicks * 100.0) / root.totalTicks;
            double selftPerc = (totalSelfTicks * 100.0) / root.totalTicks;

            // Get times
            TimeSpan totalTimespan = TimeSpan.FromTicks(entry.totalTicks);
            // Integer division, so the average is rounded down to whole ticks.
            TimeSpan averageTimespan = TimeSpan.FromTicks(entry.totalTicks / entry.runCount);
            TimeSpan selfTimespan = TimeSpan.FromTicks(totalSelfTicks);

            // Write line
            string format = "{0,-" + (maxNameLength - tabIndex).ToString() + "} | {1,10:00.00000} | {2,10:00.00000} | {3,10} | {4,16} | {5,16} | {6,16} |";
            writer.Write(string.Format(format, entry.name, totalPerc, selftPerc, entry.runCount, totalTimespan, averageTimespan, selfTimespan));
            writer.Write('\n');

            // Write children using increased tab amount
            PrintEntryChilds(entry, tabIndex + 1, writer);
        }

        private static void PrintEntryChilds(Entry entry, int tabIndex, StreamWriter writer)
        {
            foreach (Entry child in entry.children.Values)
            {
                PrintEntry(child, tabIndex, writer);
            }
        }

        /// <summary>
        /// One node of the sample tree, holding cumulative timing for one name under one parent.
        /// </summary>
        private class Entry
        {
            public Entry parent = null;
            public string name = null;
            public Stopwatch stopwatch = new Stopwatch();

            /// <summary>
            /// Children are keyed by sample name, which keeps one child per name.
            /// </summary>
            public Dictionary<string, Entry> children = new Dictionary<string, Entry>();

            public long totalTicks = 0;
            public int runCount = 0;
        }


        private static Entry root = null;
        private static Queue<Entry> availableEntries = null;

        /// <summary>
        /// The entry currently open for timing; it is null outside a root run.
        /// </summary>
        private static Entry current = null;

        /// <summary>
        /// Set by Summarize and read by PrintLine and PrintEntry for column widths.
        /// </summary>
        private static int maxNameLength = 0;
    }
}
