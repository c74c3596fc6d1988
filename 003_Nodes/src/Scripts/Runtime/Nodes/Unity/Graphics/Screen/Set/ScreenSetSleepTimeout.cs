/*
 * Turns the node's ScreenSleepTimeout enum from the input port into one of Unity's SleepTimeout
 * constants and assigns it to Screen.sleepTimeout, then reports the action as finished. It mirrors
 * the mapping used by the get node.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetSleepTimeout.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen SleepTimeout", "Sets the sleep timeout of the screen.",
        UnityDocsFunction = "Screen-sleepTimeout")]
    internal sealed class ScreenSetSleepTimeout : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            switch (sleepTimeout.GetValue())
            {
                case ScreenSleepTimeout.SystemDefault:
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    break;
                case ScreenSleepTimeout.NeverSleep:
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    break;
                // Catches values outside the named members, such as an integer cast to the enum,
                // and falls back to the system setting. The port itself also defaults to
                // SystemDefault.
                default:
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    break;
            }
            SetAsDone();
        }

        /// <summary>
        /// The sleep timeout of the screen.
        /// </summary>
        [ScriptPort("sleepTimeout", "The sleep timeout of the screen.")]
        private InputPort<ScreenSleepTimeout> sleepTimeout = new InputPort<ScreenSleepTimeout>(ScreenSleepTimeout.SystemDefault);
    }
}
