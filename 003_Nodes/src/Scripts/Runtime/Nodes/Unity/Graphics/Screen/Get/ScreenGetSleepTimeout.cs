/*
 * Reads Unity's Screen.sleepTimeout on execution and translates it into the node's own
 * ScreenSleepTimeout enum on the output port, then reports the action as finished. Only the two
 * named Unity constants are told apart.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetSleepTimeout.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen SleepTimeout", "Gets the sleep timeout of the screen.",
        UnityDocsFunction = "Screen-sleepTimeout")]
    internal sealed class ScreenGetSleepTimeout : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            int sleepTimeout = Screen.sleepTimeout;
            if (sleepTimeout == SleepTimeout.SystemSetting)
            {
                result.Value = ScreenSleepTimeout.SystemDefault;
            }
            else if (sleepTimeout == SleepTimeout.NeverSleep)
            {
                result.Value = ScreenSleepTimeout.NeverSleep;
            }
            else
            {
                // This branch is reached for any value other than the two constants, for example a
                // custom 30-second timeout. That value is reported as SystemDefault, so feeding
                // this output into the set node restores the system setting rather than 30.
                result.Value = ScreenSleepTimeout.SystemDefault;
            }
            SetAsDone();
        }

        /// <summary>
        /// The sleep timeout of the screen.
        /// </summary>
        [ScriptPort("sleepTimeout", "The sleep timeout of the screen.")]
        private OutputPort<ScreenSleepTimeout> result = new OutputPort<ScreenSleepTimeout>();
    }
}
