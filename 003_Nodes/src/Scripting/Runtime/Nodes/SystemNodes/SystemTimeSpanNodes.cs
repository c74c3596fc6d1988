/*
 * Wraps System.TimeSpan properties and methods as script action nodes, one sealed class per member
 * or overload. Each OnExecuted pulls its inputs through GetValue, makes a single TimeSpan call,
 * stores the return value in the result port and then calls SetAsDone. Several calls can throw:
 * Add, Duration, Negate, the double-based From factories, Parse and CompareTo with an object. When
 * they do, the exception leaves OnExecuted before the result is written and before SetAsDone runs.
 * Component getters return one field of the span, while the Total getters return the whole span as
 * a double.
 */
using System;

namespace CytaZa
{
    /// <summary>
    /// Days is the whole-day part of the span, truncated toward zero. For the span 1.02:30:45.500
    /// it is 1, and for -1.12:00:00 it is -1, not -2. The later component nodes read the parts left
    /// after it.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Days", "Gets the days from a Time Span.", MicrosoftDocsFunction = "system.timespan.days")]
    internal sealed class TimeSpanGetDays : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("days", "The resulting days from the Time Span.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Days;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Hours is the hour part left after whole days, -23 to 23, so 1.02:30:45.500 gives 2, not 26.
    /// A negative span gives negative parts: -01:30:00 yields Hours -1 and Minutes -30.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Hours", "Gets the hours from a Time Span.", MicrosoftDocsFunction = "system.timespan.hours")]
    internal sealed class TimeSpanGetHours : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("hours", "The resulting hours from the Time Span.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Hours;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Milliseconds is the part below one second, -999 to 999, so 1.02:30:45.500 gives 500. Ticks
    /// finer than a millisecond are dropped.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Milliseconds", "Gets the milliseconds from a Time Span.", MicrosoftDocsFunction = "system.timespan.milliseconds")]
    internal sealed class TimeSpanGetMilliseconds : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("milliseconds", "The resulting milliseconds from the Time Span.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Milliseconds;

            this.SetAsDone();
        }
    }
    /// <summary>
    /// Minutes is the part after whole hours, -59 to 59; the span 1.02:30:45.500 gives 30.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Minutes", "Gets the minutes from a Time Span.", MicrosoftDocsFunction = "system.timespan.minutes")]
    internal sealed class TimeSpanGetMinutes : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("minutes", "The resulting minutes from the Time Span.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Minutes;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Seconds is the part after whole minutes, -59 to 59; the span 1.02:30:45.500 gives 45.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Seconds", "Gets the seconds from a Time Span.", MicrosoftDocsFunction = "system.timespan.seconds")]
    internal sealed class TimeSpanGetSeconds : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("seconds", "The resulting seconds from the Time Span.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Seconds;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Ticks is the exact signed length in 100-nanosecond units, the only getter here that drops
    /// nothing. 1.02:30:45.500 is 95,445.5 seconds, which is 954,455,000,000 ticks.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan Ticks", "Gets the ticks from a Time Span.", MicrosoftDocsFunction = "system.timespan.ticks")]
    internal sealed class TimeSpanGetTicks : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("ticks", "The resulting ticks from the Time Span.")]
        private OutputPort<long> result = new OutputPort<long>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.Ticks;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TotalDays is the whole span as a fractional double. 1.02:30:45.500 gives about 1.10469,
    /// whereas the Days node gives 1.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan TotalDays", "Gets the total days from a Time Span.", MicrosoftDocsFunction = "system.timespan.totaldays")]
    internal sealed class TimeSpanGetTotalDays : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("totalDays", "The resulting total days from the Time Span.")]
        private OutputPort<double> result = new OutputPort<double>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.TotalDays;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TotalHours combines the days and hours that the Hours node keeps apart. For 1.02:30:45.500
    /// it is 26 plus 1,845.5 / 3,600, about 26.5126.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan TotalHours", "Gets the total hours from a Time Span.", MicrosoftDocsFunction = "system.timespan.totalhours")]
    internal sealed class TimeSpanGetTotalHours : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("totalHours", "The resulting total hours from the Time Span.")]
        private OutputPort<double> result = new OutputPort<double>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.TotalHours;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TotalMilliseconds for 1.02:30:45.500 is 95,445,500. As a double it can carry fractional
    /// milliseconds when the span has ticks below one millisecond.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan TotalMilliseconds", "Gets the total milliseconds from a Time Span.", MicrosoftDocsFunction = "system.timespan.totalmilliseconds")]
    internal sealed class TimeSpanGetTotalMilliseconds : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("totalMilliseconds", "The resulting total milliseconds from the Time Span.")]
        private OutputPort<double> result = new OutputPort<double>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.TotalMilliseconds;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TotalMinutes for 1.02:30:45.500 is 1,590 plus 45.5 / 60, about 1,590.7583.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan TotalMinutes", "Gets the total minutes from a Time Span.", MicrosoftDocsFunction = "system.timespan.totalminutes")]
    internal sealed class TimeSpanGetTotalMinutes : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("totalMinutes", "The resulting total minutes from the Time Span.")]
        private OutputPort<double> result = new OutputPort<double>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.TotalMinutes;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// TotalSeconds for 1.02:30:45.500 is 95,445.5; negative spans give negative totals.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/Get/Get TimeSpan TotalSeconds", "Gets the total seconds from a Time Span.", MicrosoftDocsFunction = "system.timespan.totalseconds")]
    internal sealed class TimeSpanGetTotalSeconds : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("totalSeconds", "The resulting total seconds from the Time Span.")]
        private OutputPort<double> result = new OutputPort<double>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            this.result.Value = timeSpanValue.TotalSeconds;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Add returns the sum, so 01:30:00 plus 00:45:00 gives 02:15:00, and a negative ts subtracts.
    /// A sum above TimeSpan.MaxValue or below MinValue throws OverflowException, so neither the
    /// result nor SetAsDone is reached.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Add", "Calls the Add in Time Span.", MicrosoftDocsFunction = "system.timespan.add")]
    internal sealed class TimeSpanCallAdd : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("ts", "The ts parameter.")]
        private InputPort<TimeSpan> ts = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            TimeSpan tsValue = this.ts.GetValue();

            TimeSpan callResult = timeSpanValue.Add(tsValue);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Compare returns -1 when t1 is shorter, 0 when the two are equal and 1 when it is longer,
    /// judged by tick count. 00:10:00 against 01:00:00 gives -1, and sign counts, so -02:00:00
    /// ranks below 00:01:00.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Compare", "Calls the Compare in Time Span.", MicrosoftDocsFunction = "system.timespan.compare")]
    internal sealed class TimeSpanCallCompare : ScriptAction
    {
        [ScriptPortAttribute("t1", "The t 1 parameter.")]
        private InputPort<TimeSpan> t1 = new InputPort<TimeSpan>();

        [ScriptPortAttribute("t2", "The t 2 parameter.")]
        private InputPort<TimeSpan> t2 = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan t1Value = this.t1.GetValue();
            TimeSpan t2Value = this.t2.GetValue();

            int callResult = TimeSpan.Compare(t1Value, t2Value);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// This overload takes the second operand as object. A null value yields 1, a boxed TimeSpan
    /// compares as in the Compare node, and any other type throws ArgumentException.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Compare To #1", "Calls the Compare To in Time Span. Overload #1.", MicrosoftDocsFunction = "system.timespan.compareto")]
    internal sealed class TimeSpanCallCompareTo0 : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<Object> value = new InputPort<Object>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            Object valueValue = this.value.GetValue();

            int callResult = timeSpanValue.CompareTo(valueValue);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// The value port is typed TimeSpan, so null or a wrong type cannot reach the call and it does
    /// not throw. It returns -1, 0 or 1 with the timeSpan input as the left operand.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Compare To #2", "Calls the Compare To in Time Span. Overload #2.", MicrosoftDocsFunction = "system.timespan.compareto")]
    internal sealed class TimeSpanCallCompareTo1 : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<TimeSpan> value = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            TimeSpan valueValue = this.value.GetValue();

            int callResult = timeSpanValue.CompareTo(valueValue);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Duration is the absolute value: -00:05:00 becomes 00:05:00, and positive spans pass through
    /// unchanged. TimeSpan.MinValue has no positive counterpart, so it throws OverflowException.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Duration", "Calls the Duration in Time Span.", MicrosoftDocsFunction = "system.timespan.duration")]
    internal sealed class TimeSpanCallDuration : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();

            TimeSpan callResult = timeSpanValue.Duration();

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// The obj port is typed TimeSpan, so the typed Equals overload is chosen. It is true only when
    /// both tick counts match, so FromHours(1) equals FromMinutes(60).
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Equals #1", "Calls the Equals in Time Span. Overload #1.", MicrosoftDocsFunction = "system.timespan.equals")]
    internal sealed class TimeSpanCallEquals0 : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("obj", "The obj parameter.")]
        private InputPort<TimeSpan> obj = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            TimeSpan objValue = this.obj.GetValue();

            bool callResult = timeSpanValue.Equals(objValue);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Here the second operand is object. The result is true only for a boxed TimeSpan with the
    /// same ticks, and false for null or any other type, even a long holding the same tick count.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Equals #2", "Calls the Equals in Time Span. Overload #2.", MicrosoftDocsFunction = "system.timespan.equals")]
    internal sealed class TimeSpanCallEquals1 : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<Object> value = new InputPort<Object>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();
            Object valueValue = this.value.GetValue();

            bool callResult = timeSpanValue.Equals(valueValue);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// The static Equals has no receiver and is symmetric, so swapping t1 and t2 gives the same
    /// answer as overload #1.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Equals #3", "Calls the Equals in Time Span. Overload #3.", MicrosoftDocsFunction = "system.timespan.equals")]
    internal sealed class TimeSpanCallEquals2 : ScriptAction
    {
        [ScriptPortAttribute("t1", "The t 1 parameter.")]
        private InputPort<TimeSpan> t1 = new InputPort<TimeSpan>();

        [ScriptPortAttribute("t2", "The t 2 parameter.")]
        private InputPort<TimeSpan> t2 = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            TimeSpan t1Value = this.t1.GetValue();
            TimeSpan t2Value = this.t2.GetValue();

            bool callResult = TimeSpan.Equals(t1Value, t2Value);

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromDays converts a double count of days, so 1.5 gives 1.12:00:00. NaN throws
    /// ArgumentException, and values outside the TimeSpan range throw OverflowException.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Days", "Calls the From Days in Time Span.", MicrosoftDocsFunction = "system.timespan.fromdays")]
    internal sealed class TimeSpanCallFromDays : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromDays(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromHours(0.25) gives 00:15:00 and -2 gives -02:00:00. NaN and out-of-range values throw as
    /// in From Days.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Hours", "Calls the From Hours in Time Span.", MicrosoftDocsFunction = "system.timespan.fromhours")]
    internal sealed class TimeSpanCallFromHours : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromHours(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromMilliseconds(1500) gives 00:00:01.5000000. The input is a double, so fractional
    /// milliseconds can be passed, and NaN and range errors throw as in the other double factories.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Milliseconds", "Calls the From Milliseconds in Time Span.", MicrosoftDocsFunction = "system.timespan.frommilliseconds")]
    internal sealed class TimeSpanCallFromMilliseconds : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromMilliseconds(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromMinutes(90) gives 01:30:00, with the whole hour carried into the Hours part; the double
    /// input throws on NaN or overflow.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Minutes", "Calls the From Minutes in Time Span.", MicrosoftDocsFunction = "system.timespan.fromminutes")]
    internal sealed class TimeSpanCallFromMinutes : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromMinutes(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromSeconds(0.5) gives 00:00:00.5000000 and 86,400 gives 1.00:00:00; NaN or overflow throws
    /// as in From Days.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Seconds", "Calls the From Seconds in Time Span.", MicrosoftDocsFunction = "system.timespan.fromseconds")]
    internal sealed class TimeSpanCallFromSeconds : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromSeconds(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// FromTicks takes a long and is exact, with no rounding, and it cannot overflow because every
    /// long is a valid tick count. 10,000,000 gives 00:00:01.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan From Ticks", "Calls the From Ticks in Time Span.", MicrosoftDocsFunction = "system.timespan.fromticks")]
    internal sealed class TimeSpanCallFromTicks : ScriptAction
    {
        [ScriptPortAttribute("value", "The value parameter.")]
        private InputPort<long> value = new InputPort<long>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.FromTicks(this.value.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Equal spans give equal hash codes, but distinct spans can share one, so this output cannot
    /// replace the Equals nodes.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Get Hash Code", "Calls the Get Hash Code in Time Span.", MicrosoftDocsFunction = "system.timespan.gethashcode")]
    internal sealed class TimeSpanCallGetHashCode : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();

            int callResult = timeSpanValue.GetHashCode();

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Negate flips the sign, turning 01:30:00 into -01:30:00. TimeSpan.MinValue has no positive
    /// counterpart and throws OverflowException.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Negate", "Calls the Negate in Time Span.", MicrosoftDocsFunction = "system.timespan.negate")]
    internal sealed class TimeSpanCallNegate : ScriptAction
    {
        [ScriptPortAttribute("timeSpan", "The Time Span.")]
        private InputPort<TimeSpan> timeSpan = new InputPort<TimeSpan>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan timeSpanValue = this.timeSpan.GetValue();

            TimeSpan callResult = timeSpanValue.Negate();

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }

    /// <summary>
    /// Parse reads the d.hh:mm:ss.fffffff form with optional parts, using the current culture.
    /// "1.02:30:45.5" gives 1.02:30:45.500, and a bare "10" means ten days. Null throws
    /// ArgumentNullException, malformed text throws FormatException, and parts out of range such as
    /// "25:00" throw OverflowException, each before the result port is written.
    /// </summary>
    [ScriptNodeAttribute("Actions/System/TimeSpan/TimeSpan Parse", "Calls the Parse in Time Span.", MicrosoftDocsFunction = "system.timespan.parse")]
    internal sealed class TimeSpanCallParse : ScriptAction
    {
        [ScriptPortAttribute("s", "The s parameter.")]
        private InputPort<string> s = new InputPort<string>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<TimeSpan> result = new OutputPort<TimeSpan>();

        protected override void OnExecuted()
        {
            TimeSpan callResult = TimeSpan.Parse(this.s.GetValue());

            this.result.Value = callResult;

            this.SetAsDone();
        }
    }
}
