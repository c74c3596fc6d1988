/*
 * Exposes single members of System.DateTime as script action nodes, one sealed class per member. A
 * node with a dateTime input reads that port once inside OnExecuted, takes one property of the
 * value, writes it to its result port and then calls SetAsDone. The Now, Today and UtcNow nodes
 * take no input and sample the system clock instead. The classes share no state, and since the
 * output is assigned before SetAsDone is called, the result is already in place when that call
 * runs.
 */
using System;

namespace CytaZa
{
    /// <summary>
    /// Hour is the 24-hour clock part, 0 to 23. A value at 14:05:09.250 yields 14, not 2.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Hour", "Gets the hour from a Date Time.", MicrosoftDocsFunction = "system.datetime.hour")]
    internal sealed class DateTimeGetHour : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("hour", "The resulting hour from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Hour;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Kind reports whether the value is flagged Local, Utc or Unspecified. It is a flag carried
    /// with the value: a Now result reads Local and a UtcNow result reads Utc. This node only
    /// reports the flag and converts nothing.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Kind", "Gets the kind from a Date Time.", MicrosoftDocsFunction = "system.datetime.kind")]
    internal sealed class DateTimeGetKind : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("kind", "The resulting kind from the Date Time.")]
        private OutputPort<DateTimeKind> result = new OutputPort<DateTimeKind>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Kind;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Millisecond is the part below one second, 0 to 999, so 14:05:09.250 gives 250. Ticks finer
    /// than a millisecond are dropped; use the Ticks node when that precision matters.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Millisecond", "Gets the millisecond from a Date Time.", MicrosoftDocsFunction = "system.datetime.millisecond")]
    internal sealed class DateTimeGetMillisecond : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("millisecond", "The resulting millisecond from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Millisecond;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Minute is 0 to 59; for 14:05:09.250 the output is 5.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Minute", "Gets the minute from a Date Time.", MicrosoftDocsFunction = "system.datetime.minute")]
    internal sealed class DateTimeGetMinute : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("minute", "The resulting minute from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Minute;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Month is one-based, 1 to 12, so January gives 1 rather than 0.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Month", "Gets the month from a Date Time.", MicrosoftDocsFunction = "system.datetime.month")]
    internal sealed class DateTimeGetMonth : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("month", "The resulting month from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Month;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// DateTime.Now is read at execution time in the local time zone with Kind Local, so two runs
    /// of this node normally give different values. Comparing them with UtcNow results needs a
    /// conversion first.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Now", "Gets the now from a Date Time.", MicrosoftDocsFunction = "system.datetime.now")]
    internal sealed class DateTimeGetNow : ScriptAction
    {
        [ScriptPortAttribute("now", "The resulting now from the Date Time.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        protected override void OnExecuted()
        {
            this.result.Value = DateTime.Now;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Second is 0 to 59. For 14:05:09.250 the output is 9, with the 250 ms left to the Millisecond
    /// node.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Second", "Gets the second from a Date Time.", MicrosoftDocsFunction = "system.datetime.second")]
    internal sealed class DateTimeGetSecond : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("second", "The resulting second from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Second;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Ticks counts 100-nanosecond intervals from DateTime.MinValue, so one second adds 10,000,000.
    /// The output is a long because the count passes int range after about 214 seconds.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Ticks", "Gets the ticks from a Date Time.", MicrosoftDocsFunction = "system.datetime.ticks")]
    internal sealed class DateTimeGetTicks : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("ticks", "The resulting ticks from the Date Time.")]
        private OutputPort<long> result = new OutputPort<long>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Ticks;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TimeOfDay is the time elapsed since midnight on the same date, with the date discarded. For
    /// 14:05:09.250 it is 14:05:09.2500000, and the TimeSpan output can feed the TimeSpan nodes
    /// directly.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime TimeOfDay", "Gets the time of day from a Date Time.", MicrosoftDocsFunction = "system.datetime.timeofday")]
    internal sealed class DateTimeGetTimeOfDay : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("timeOfDay", "The resulting time of day from the Date Time.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.TimeOfDay;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Today is the current local date with its time part set to 00:00:00 and Kind Local, so
    /// TimeOfDay on this output is zero.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Today", "Gets the today from a Date Time.", MicrosoftDocsFunction = "system.datetime.today")]
    internal sealed class DateTimeGetToday : ScriptAction
    {
        [ScriptPortAttribute("today", "The resulting today from the Date Time.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        protected override void OnExecuted()
        {
            this.result.Value = DateTime.Today;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// UtcNow reads the clock as Coordinated Universal Time with Kind Utc. Unlike Now, it does not
    /// shift with the local time zone or daylight saving changes.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime UtcNow", "Gets the utc now from a Date Time.", MicrosoftDocsFunction = "system.datetime.utcnow")]
    internal sealed class DateTimeGetUtcNow : ScriptAction
    {
        [ScriptPortAttribute("utcNow", "The resulting utc now from the Date Time.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        protected override void OnExecuted()
        {
            this.result.Value = DateTime.UtcNow;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Year is 1 to 9999, the range DateTime can hold.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/DateTime/Get/Get DateTime Year", "Gets the year from a Date Time.", MicrosoftDocsFunction = "system.datetime.year")]
    internal sealed class DateTimeGetYear : ScriptAction
    {
        [ScriptPortAttribute("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();

        [ScriptPortAttribute("year", "The resulting year from the Date Time.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            DateTime dateTimeValue = this.dateTime.GetValue();
            this.result.Value = dateTimeValue.Year;

            this.SetAsDone();
        }
    }
}
