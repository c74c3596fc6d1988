/*
 * Publishes Unity's Time readings as global variables whose getters query Time on every access, so
 * each read returns the current frame's value. All but the time-scale variable drop assignments.
 * That one forwards writes to Time.timeScale and overrides IsReadOnly to false, so the output
 * queries in GlobalVariables can list it.
 */
using UnityEngine;

namespace CytaZa.GlobalVars
{
    public class TimeGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Time.time; }
            set { /*Read only*/ }
        }

        private TimeGlobalVariable() : base("Time.time") { }
    }

    public class TimeUnscaledGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            // Unaffected by timeScale; with a scale of 0 this keeps advancing while Time.time
            // stops.
            get { return Time.unscaledTime; }
            set { /*Read only*/ }
        }

        private TimeUnscaledGlobalVariable() : base("Time.unscaledTime") { }
    }

    public class TimeDeltaGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            // Scaled by timeScale: at scale 0.5 a 0.02 s frame gives 0.01 here and 0.02 from
            // unscaledDeltaTime.
            get { return Time.deltaTime; }
            set { /*Read only*/ }
        }

        private TimeDeltaGlobalVariable() : base("Time.deltaTime") { }
    }

    public class TimeUnscaledDeltaGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Time.unscaledDeltaTime; }
            set { /*Read only*/ }
        }

        private TimeUnscaledDeltaGlobalVariable() : base("Time.unscaledDeltaTime") { }
    }

    public class TimeSinceLoadGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Time.timeSinceLevelLoad; }
            set { /*Read only*/ }
        }

        private TimeSinceLoadGlobalVariable() : base("Time.timeSinceLevelLoad") { }
    }

    public class TimeScaleGlobalVariable : GlobalScriptVariable<float>
    {
        public override float Value
        {
            get { return Time.timeScale;  }
            // Writing 0 freezes Time.time and makes deltaTime 0 until a positive scale is written
            // back.
            set { Time.timeScale = value; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        private TimeScaleGlobalVariable() : base("Time.timeScale") { }
    }

    /// <summary>
    /// Typed int, so it is matched by GlobalScriptVariable&lt;int&gt; queries rather than the float
    /// ones.
    /// </summary>
    public class TimeFrameCountGlobalVariable : GlobalScriptVariable<int>
    {
        public override int Value
        {
            get { return Time.frameCount; }
            set { /*Read only*/ }
        }

        private TimeFrameCountGlobalVariable() : base("Time.frameCount") { }
    }
}
