/*
 * Registers TimeSpan's minimum, maximum and zero values as global variables. The getters return
 * the framework constants and the setters discard anything written.
 */
using System;

namespace CytaZa.GlobalVars
{
    public sealed class TimeSpanMinValueVariable : GlobalScriptVariable<TimeSpan>
    {
        public override TimeSpan Value
        {
            // Holds long.MinValue ticks, so subtracting any positive span from it throws
            // OverflowException.
            get { return TimeSpan.MinValue; }
            set { /*Read only*/ }
        }

        private TimeSpanMinValueVariable() : base("TimeSpan.MinValue") { }
    }

    public sealed class TimeSpanMaxValueVariable : GlobalScriptVariable<TimeSpan>
    {
        public override TimeSpan Value
        {
            // Holds long.MaxValue ticks, so adding any positive span throws OverflowException.
            get { return TimeSpan.MaxValue; }
            set { /*Read only*/ }
        }

        private TimeSpanMaxValueVariable() : base("TimeSpan.MaxValue") { }
    }

    public sealed class TimeSpanZeroVariable : GlobalScriptVariable<TimeSpan>
    {
        public override TimeSpan Value
        {
            get { return TimeSpan.Zero; }
            set { /*Read only*/ }
        }

        private TimeSpanZeroVariable() : base("TimeSpan.Zero") { }
    }
}
