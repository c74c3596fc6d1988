/*
 * Exposes DateTime.MinValue and DateTime.MaxValue as global variables. The getters return the
 * framework constants, and the empty setters drop any write, so the reported value never changes.
 */
using System;

namespace CytaZa.GlobalVars
{
    public sealed class DateTimeMinValueVariable : GlobalScriptVariable<DateTime>
    {
        public override DateTime Value
        {
            get { return DateTime.MinValue; }
            set { /*Read only*/ }
        }

        private DateTimeMinValueVariable() : base("DateTime.MinValue") { }
    }

    public sealed class DateTimeMaxValueVariable : GlobalScriptVariable<DateTime>
    {
        public override DateTime Value
        {
            get { return DateTime.MaxValue; }
            set { /*Read only*/ }
        }

        private DateTimeMaxValueVariable() : base("DateTime.MaxValue") { }
    }
}
