/*
 * Exposes System.DateTime members as visual-script action nodes, one node per method or overload.
 * Numbered overloads become separate classes with "#n" in the menu path. Each node reads its input
 * ports, makes exactly one DateTime call with those values, stores the return value in its result
 * port and then calls SetAsDone. When the wrapped call throws, for example on an out-of-range
 * date, the exception leaves OnExecuted before the result is set or SetAsDone is reached. Callers
 * therefore see the failure instead of a stale output marked done. The nodes hold no state between
 * runs.
 */
using System;

namespace CytaZa
{
    /// <summary>
    /// Adds a TimeSpan to the input date, and the result keeps the input's Kind. For example,
    /// adding 1 day 6 hours to midnight gives 06:00 on the following day. A negative span moves the
    /// date backward.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add", "Calls the Add in Date Time.", MicrosoftDocsFunction = "system.datetime.add")]
    internal sealed class DateTimeCallAdd : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<TimeSpan> value = new InputPort<TimeSpan>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            // Each local shares its port's name, so the this. prefix is needed to reach the port
            // field and not the local.
            TimeSpan value = this.value.GetValue();
            DateTime returnValue = thisObject.Add(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds a possibly fractional number of days. For example, 1.5 adds 36 hours and -0.25 goes
    /// back 6 hours. A sum beyond the DateTime range throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Days", "Calls the Add Days in Date Time.", MicrosoftDocsFunction = "system.datetime.adddays")]
    internal sealed class DateTimeCallAddDays : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            double value = this.value.GetValue();
            DateTime returnValue = thisObject.AddDays(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds fractional hours. For example, -1.5 moves the date back 90 minutes. A result outside
    /// the DateTime range throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Hours", "Calls the Add Hours in Date Time.", MicrosoftDocsFunction = "system.datetime.addhours")]
    internal sealed class DateTimeCallAddHours : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            double value = this.value.GetValue();
            DateTime returnValue = thisObject.AddHours(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds a number of milliseconds given as a double. For example, 1500 adds one and a half
    /// seconds.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Milliseconds", "Calls the Add Milliseconds in Date Time.", MicrosoftDocsFunction = "system.datetime.addmilliseconds")]
    internal sealed class DateTimeCallAddMilliseconds : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            double value = this.value.GetValue();
            DateTime returnValue = thisObject.AddMilliseconds(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds fractional minutes. For example, 0.5 adds 30 seconds and 90 adds an hour and a half.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Minutes", "Calls the Add Minutes in Date Time.", MicrosoftDocsFunction = "system.datetime.addminutes")]
    internal sealed class DateTimeCallAddMinutes : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            double value = this.value.GetValue();
            DateTime returnValue = thisObject.AddMinutes(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds whole calendar months and keeps the time of day. If the target month is shorter, the
    /// day is clamped to its last day: the 31st plus one month lands on the 30th of a 30-day month.
    /// A month count that is too large, or a result outside the DateTime range, throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Months", "Calls the Add Months in Date Time.", MicrosoftDocsFunction = "system.datetime.addmonths")]
    internal sealed class DateTimeCallAddMonths : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("months", "The months parameter.")]
        private InputPort<int> months = new InputPort<int>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            int months = this.months.GetValue();
            DateTime returnValue = thisObject.AddMonths(months);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds fractional seconds. For example, 90.5 adds one minute, thirty seconds and half a
    /// second.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Seconds", "Calls the Add Seconds in Date Time.", MicrosoftDocsFunction = "system.datetime.addseconds")]
    internal sealed class DateTimeCallAddSeconds : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<double> value = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            double value = this.value.GetValue();
            DateTime returnValue = thisObject.AddSeconds(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds raw ticks of 100 nanoseconds each, so 10,000 ticks make one millisecond and 10,000,000
    /// make one second. This is the finest step DateTime supports.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Ticks", "Calls the Add Ticks in Date Time.", MicrosoftDocsFunction = "system.datetime.addticks")]
    internal sealed class DateTimeCallAddTicks : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<long> value = new InputPort<long>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            long value = this.value.GetValue();
            DateTime returnValue = thisObject.AddTicks(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Adds whole years. A February 29 input moved into a non-leap year becomes February 28. A
    /// result outside the DateTime range throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Add Years", "Calls the Add Years in Date Time.", MicrosoftDocsFunction = "system.datetime.addyears")]
    internal sealed class DateTimeCallAddYears : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<int> value = new InputPort<int>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            int value = this.value.GetValue();
            DateTime returnValue = thisObject.AddYears(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs a negative number when t1 is earlier than t2, 0 when they are equal and a positive
    /// number when t1 is later. Only the tick counts are compared, so Kind is ignored: a local
    /// value and a UTC value with the same clock reading compare as equal.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Compare", "Calls the Compare in Date Time.", MicrosoftDocsFunction = "system.datetime.compare")]
    internal sealed class DateTimeCallCompare : ScriptAction
    {
        #region Private members

        [ScriptPort("t1", "The t 1 parameter.")]
        private InputPort<DateTime> t1 = new InputPort<DateTime>();
        [ScriptPort("t2", "The t 2 parameter.")]
        private InputPort<DateTime> t2 = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime t1 = this.t1.GetValue();
            DateTime t2 = this.t2.GetValue();
            int returnValue = DateTime.Compare(t1, t2);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Compares against a value taken as object. A null value counts as earlier, so the result is
    /// positive. A non-null value that is not a DateTime makes CompareTo throw ArgumentException.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Compare To #1", "Calls the Compare To in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.compareto")]
    internal sealed class DateTimeCallCompareTo0 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<object> value = new InputPort<object>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            object value = this.value.GetValue();
            int returnValue = thisObject.CompareTo(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Typed overload of the comparison. Its sign convention and disregard of Kind are the same as
    /// in the static Compare node.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Compare To #2", "Calls the Compare To in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.compareto")]
    internal sealed class DateTimeCallCompareTo1 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<DateTime> value = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            DateTime value = this.value.GetValue();
            int returnValue = thisObject.CompareTo(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs the number of days in the given month of the given year, accounting for leap years:
    /// year 2024 with month 2 gives 29, and 2023 with month 2 gives 28. A month outside 1 to 12, or
    /// a year outside the range DateTime supports, throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Days In Month", "Calls the Days In Month in Date Time.", MicrosoftDocsFunction = "system.datetime.daysinmonth")]
    internal sealed class DateTimeCallDaysInMonth : ScriptAction
    {
        #region Private members

        [ScriptPort("year", "The year parameter.")]
        private InputPort<int> year = new InputPort<int>();
        [ScriptPort("month", "The month parameter.")]
        private InputPort<int> month = new InputPort<int>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        #endregion

        protected override void OnExecuted()
        {
            int year = this.year.GetValue();
            int month = this.month.GetValue();
            int returnValue = DateTime.DaysInMonth(year, month);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs true when both dates have the same tick count, regardless of their Kind.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Equals #1", "Calls the Equals in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.equals")]
    internal sealed class DateTimeCallEquals0 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<DateTime> value = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            DateTime value = this.value.GetValue();
            bool returnValue = thisObject.Equals(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Object overload of the equality check. It outputs false for null or for any value that is
    /// not a DateTime, and otherwise compares ticks just like the typed overload.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Equals #2", "Calls the Equals in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.equals")]
    internal sealed class DateTimeCallEquals1 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("value", "The value parameter.")]
        private InputPort<object> value = new InputPort<object>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            object value = this.value.GetValue();
            bool returnValue = thisObject.Equals(value);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Static form of the tick equality check. Swapping t1 and t2 gives the same result.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Equals #3", "Calls the Equals in Date Time. Overload #3.", MicrosoftDocsFunction = "system.datetime.equals")]
    internal sealed class DateTimeCallEquals2 : ScriptAction
    {
        #region Private members

        [ScriptPort("t1", "The t 1 parameter.")]
        private InputPort<DateTime> t1 = new InputPort<DateTime>();
        [ScriptPort("t2", "The t 2 parameter.")]
        private InputPort<DateTime> t2 = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime t1 = this.t1.GetValue();
            DateTime t2 = this.t2.GetValue();
            bool returnValue = DateTime.Equals(t1, t2);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Rebuilds a DateTime from the 64-bit form DateTime.ToBinary produces, and that form carries
    /// the Kind as well as the ticks. Passing a value from ToBinary restores the original date,
    /// local-time adjustment included.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime From Binary", "Calls the From Binary in Date Time.", MicrosoftDocsFunction = "system.datetime.frombinary")]
    internal sealed class DateTimeCallFromBinary : ScriptAction
    {
        #region Private members

        [ScriptPort("dateData", "The date data parameter.")]
        private InputPort<long> dateData = new InputPort<long>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            long dateData = this.dateData.GetValue();
            DateTime returnValue = DateTime.FromBinary(dateData);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Converts a Windows file time, a count of 100-nanosecond intervals, into a local-time
    /// DateTime. A negative value, or one beyond the supported range, throws.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime From File Time", "Calls the From File Time in Date Time.", MicrosoftDocsFunction = "system.datetime.fromfiletime")]
    internal sealed class DateTimeCallFromFileTime : ScriptAction
    {
        #region Private members

        [ScriptPort("fileTime", "The file time parameter.")]
        private InputPort<long> fileTime = new InputPort<long>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            long fileTime = this.fileTime.GetValue();
            DateTime returnValue = DateTime.FromFileTime(fileTime);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Same conversion as the local file-time node, but the result stays in UTC with Kind set to
    /// Utc, so no time-zone adjustment is applied.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime From File Time Utc", "Calls the From File Time Utc in Date Time.", MicrosoftDocsFunction = "system.datetime.fromfiletimeutc")]
    internal sealed class DateTimeCallFromFileTimeUtc : ScriptAction
    {
        #region Private members

        [ScriptPort("fileTime", "The file time parameter.")]
        private InputPort<long> fileTime = new InputPort<long>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            long fileTime = this.fileTime.GetValue();
            DateTime returnValue = DateTime.FromFileTimeUtc(fileTime);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Converts an OLE Automation date, where the whole part counts days from a fixed base and the
    /// fraction is the time of day. For example, adding 0.5 to a whole value gives noon on that
    /// day. Values outside the range the format allows throw ArgumentException.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime From OADate", "Calls the From OADate in Date Time.", MicrosoftDocsFunction = "system.datetime.fromoadate")]
    internal sealed class DateTimeCallFromOADate : ScriptAction
    {
        #region Private members

        [ScriptPort("d", "The d parameter.")]
        private InputPort<double> d = new InputPort<double>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<DateTime> result = new OutputPort<DateTime>();

        #endregion

        protected override void OnExecuted()
        {
            double d = this.d.GetValue();
            DateTime returnValue = DateTime.FromOADate(d);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs a new array holding the date formatted with every standard format specifier under
    /// the current culture, so its length and text vary by culture.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Get Date Time Formats #1", "Calls the Get Date Time Formats in Date Time. Overload #1.", MicrosoftDocsFunction = "system.datetime.getdatetimeformats")]
    internal sealed class DateTimeCallGetDateTimeFormats0 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<System.String[]> result = new OutputPort<System.String[]>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            System.String[] returnValue = thisObject.GetDateTimeFormats();
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs only the strings for one standard format letter, such as 'd' or 't'. A letter that
    /// is not a standard specifier throws FormatException.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Get Date Time Formats #2", "Calls the Get Date Time Formats in Date Time. Overload #2.", MicrosoftDocsFunction = "system.datetime.getdatetimeformats")]
    internal sealed class DateTimeCallGetDateTimeFormats1 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("format", "The format parameter.")]
        private InputPort<char> format = new InputPort<char>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<System.String[]> result = new OutputPort<System.String[]>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            char format = this.format.GetValue();
            System.String[] returnValue = thisObject.GetDateTimeFormats(format);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Same as the parameterless overload, but formats with the supplied provider's culture
    /// conventions instead of the current culture.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Get Date Time Formats #3", "Calls the Get Date Time Formats in Date Time. Overload #3.", MicrosoftDocsFunction = "system.datetime.getdatetimeformats")]
    internal sealed class DateTimeCallGetDateTimeFormats2 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("provider", "The provider parameter.")]
        private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<System.String[]> result = new OutputPort<System.String[]>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            System.String[] returnValue = thisObject.GetDateTimeFormats(provider);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Combines a single standard format letter with the supplied provider. Both the
    /// FormatException on an unknown letter and the provider's culture rules apply.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Get Date Time Formats #4", "Calls the Get Date Time Formats in Date Time. Overload #4.", MicrosoftDocsFunction = "system.datetime.getdatetimeformats")]
    internal sealed class DateTimeCallGetDateTimeFormats3 : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("format", "The format parameter.")]
        private InputPort<char> format = new InputPort<char>();
        [ScriptPort("provider", "The provider parameter.")]
        private InputPort<IFormatProvider> provider = new InputPort<IFormatProvider>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<System.String[]> result = new OutputPort<System.String[]>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            char format = this.format.GetValue();
            IFormatProvider provider = this.provider.GetValue();
            System.String[] returnValue = thisObject.GetDateTimeFormats(format, provider);
            result.Value = returnValue;

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs the DateTime hash code, which is derived from the tick count, so equal dates give
    /// equal codes. Different dates can still collide, so the code cannot serve as a unique key.
    /// </summary>
    [ScriptNode("Actions/System/DateTime/DateTime Get Hash Code", "Calls the Get Hash Code in Date Time.", MicrosoftDocsFunction = "system.datetime.gethashcode")]
    internal sealed class DateTimeCallGetHashCode : ScriptAction
    {
        #region Private members

        [ScriptPort("dateTime", "The Date Time.")]
        private InputPort<DateTime> dateTime = new InputPort<DateTime>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();

        #endregion

        protected override void OnExecuted()
        {
            DateTime thisObject = dateTime.GetValue();
            int returnValue = thisObject.GetHashCode();
            result.Value = returnValue;

            SetAsDone();
        }
    }
}
