/*
 * Wraps parts of Unity's Debug API as script graph nodes: one draws a ray, one branches on whether
 * the running build is a debug build, and four write log messages. Each action node reads its
 * ports inside OnExecuted, makes one Unity call, and then calls SetAsDone. The branch node instead
 * hands control to one of its two exits. The three formatted-log nodes build their text with
 * string.Format and then pick Log, LogWarning or LogError from the logLevel port, so each
 * message's placeholder indexes must fit the number of arguments that node supplies.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Debug/Debug Draw Ray", "Draws a line from start to start + dir in world coordinates.", UnityDocsFunction="Debug.DrawRay")]
    internal sealed class DebugCallDrawRay : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The ports go straight into Debug.DrawRay, so each InputPort<T> depends on an
            // implicit conversion to its value type. The segment runs from start to start + dir,
            // so dir also sets the length: start (1,0,0) with dir (0,3,0) ends at (1,3,0).
            Debug.DrawRay(start, dir, color, duration, depthTest);

            // SetAsDone comes after the Unity call, so an exception from DrawRay skips it.
            SetAsDone();
        }

        [ScriptPort("start", "Point in world space where the ray should start.")]
        private InputPort<Vector3> start = new InputPort<Vector3>();

        [ScriptPort("dir", "Direction and length of the ray.")]
        private InputPort<Vector3> dir = new InputPort<Vector3>();

        [ScriptPort("color", "Color of the drawn line.")]
        private InputPort<Color> color = new InputPort<Color>(Color.white);

        /// <summary>
        /// With color white, duration 2 and depthTest true as defaults, wiring only start and dir
        /// gives a white two-second line that nearer geometry can hide.
        /// </summary>
        [ScriptPort("duration", "How long the line will be visible for (in seconds).")]
        private InputPort<float> duration = new InputPort<float>(2f);

        [ScriptPort("depthTest", "Should the line be obscured by other objects closer to the camera?")]
        private InputPort<bool> depthTest = new InputPort<bool>(true);
    }

    [ScriptNode("Actions/Unity/Debug/Is Debug Build", "A branch for checking if this is a debug build.", UnityDocsFunction="Debug-isDebugBuild")]
    internal sealed class DebugIsDebugBuildScriptAction : BranchScriptAction
    {
        protected override void OnExecuted()
        {
            // Debug.isDebugBuild is read again on each execution, and only one of the two exits is
            // taken per run.
            if (Debug.isDebugBuild)
            {
                ExecuteOnTrue();
            }
            else
            {
                ExecuteOnFalse();
            }
        }
    }

    [ScriptNode("Actions/Unity/Debug/Log/Debug Print Log", "Prints a message to the log.", UnityDocsFunction="Debug.Log")]
    internal sealed class PrintLogScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The level is read once up front, but message.GetValue() is called inside the chosen
            // case, so only the branch that is taken evaluates it.
            DebugLogLevels logLevelType = logLevel.GetValue();

            switch (logLevelType)
            {
                case DebugLogLevels.Info:
                    Debug.Log(message.GetValue(), context);
                    break;
                case DebugLogLevels.Warning:
                    Debug.LogWarning(message.GetValue(), context);
                    break;
                case DebugLogLevels.Error:
                    Debug.LogError(message.GetValue(), context);
                    break;
                // Any level other than the three named cases, for example an integer cast to
                // DebugLogLevels, falls back to a plain Debug.Log and is still printed.
                default:
                    Debug.Log(message.GetValue(), context);
                    break;
            }

            SetAsDone();
        }

        [ScriptPort("message", "The message to print.")]
        private InputPort<string> message = new InputPort<string>();

        [ScriptPort("context", "The Unity Object context of the message.")]
        [AllowNull]
        private InputPort<UnityEngine.Object> context = new InputPort<UnityEngine.Object>();

        /// <summary>
        /// Defaulting to Info means a node with no logLevel wired writes an ordinary log entry.
        /// </summary>
        [ScriptPort("logLevel", "The log level.")]
        private InputPort<DebugLogLevels> logLevel = new InputPort<DebugLogLevels>(DebugLogLevels.Info);
    }

    [ScriptNode("Actions/Unity/Debug/Log/Debug Print Log One Arg", "Prints a message including an argument to the log.", UnityDocsFunction="Debug.Log")]
    internal sealed class PrintLogArgScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            DebugLogLevels logLevelType = logLevel.GetValue();
            object arg1Value = arg.GetValue();
            // string.Format replaces {0} with the argument, so "Score {0}" with 42 gives "Score
            // 42". A null argument formats as an empty string. A placeholder past the single
            // argument, such as {1}, throws FormatException before anything is logged or SetAsDone
            // runs.
            string content = string.Format(message.GetValue(), arg1Value);

            switch (logLevelType)
            {
                case DebugLogLevels.Info:
                    Debug.Log(content, context);
                    break;
                case DebugLogLevels.Warning:
                    Debug.LogWarning(content, context);
                    break;
                case DebugLogLevels.Error:
                    Debug.LogError(content, context);
                    break;
                default:
                    Debug.Log(content, context);
                    break;
            }

            SetAsDone();
        }

        [ScriptPort("message", "The message to print.")]
        private InputPort<string> message = new InputPort<string>();

        [ScriptPort("context", "The Unity Object context of the message.")]
        [AllowNull]
        private InputPort<UnityEngine.Object> context = new InputPort<UnityEngine.Object>();

        [ScriptPort("logLevel", "The log level.")]
        private InputPort<DebugLogLevels> logLevel = new InputPort<DebugLogLevels>(DebugLogLevels.Info);

        /// <summary>
        /// Typed as object so that any value can be wired in; string.Format renders it through its
        /// own formatting.
        /// </summary>
        [ScriptPort("arg", "The argument to print.")]
        private InputPort<object> arg = new InputPort<object>();
    }

    [ScriptNode("Actions/Unity/Debug/Log/Debug Print Log Two Arg", "Prints a message including two arguments to the log.", UnityDocsFunction="Debug.Log")]
    internal sealed class PrintLogTwoArgScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            DebugLogLevels logLevelType = logLevel.GetValue();
            object arg1Value = arg1.GetValue();
            object arg2Value = arg2.GetValue();
            // The arguments fill {0} and {1} by index, not by position in the text: "{1} hit {0}"
            // with "wall" and "player" prints "player hit wall". Indexes may repeat or go unused,
            // but {2} or higher throws FormatException.
            string content = string.Format(message.GetValue(), arg1Value, arg2Value);

            switch (logLevelType)
            {
                case DebugLogLevels.Info:
                    Debug.Log(content, context);
                    break;
                case DebugLogLevels.Warning:
                    Debug.LogWarning(content, context);
                    break;
                case DebugLogLevels.Error:
                    Debug.LogError(content, context);
                    break;
                default:
                    Debug.Log(content, context);
                    break;
            }

            SetAsDone();
        }

        [ScriptPort("message", "The message to print.")]
        private InputPort<string> message = new InputPort<string>();

        [ScriptPort("context", "The Unity Object context of the message.")]
        [AllowNull]
        private InputPort<UnityEngine.Object> context = new InputPort<UnityEngine.Object>();

        [ScriptPort("logLevel", "The log level.")]
        private InputPort<DebugLogLevels> logLevel = new InputPort<DebugLogLevels>(DebugLogLevels.Info);

        [ScriptPort("arg1", "The first argument to print.")]
        private InputPort<object> arg1 = new InputPort<object>();

        [ScriptPort("arg2", "The second argument to print.")]
        private InputPort<object> arg2 = new InputPort<object>();
    }

    [ScriptNode("Actions/Unity/Debug/Log/Debug Print Log Three Arg", "Prints a message including three arguments to the log.", UnityDocsFunction="Debug.Log")]
    internal sealed class PrintLogThreeArgScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            DebugLogLevels logLevelType = logLevel.GetValue();
            object arg1Value = arg1.GetValue();
            object arg2Value = arg2.GetValue();
            object arg3Value = arg3.GetValue();
            // The three values fill {0}, {1} and {2}; an index of 3 or more throws FormatException
            // before any log call.
            string content = string.Format(message.GetValue(), arg1Value, arg2Value, arg3Value);

            switch (logLevelType)
            {
                case DebugLogLevels.Info:
                    Debug.Log(content, context);
                    break;
                case DebugLogLevels.Warning:
                    Debug.LogWarning(content, context);
                    break;
                case DebugLogLevels.Error:
                    Debug.LogError(content, context);
                    break;
                default:
                    Debug.Log(content, context);
                    break;
            }

            SetAsDone();
        }

        [ScriptPort("message", "The message to print.")]
        private InputPort<string> message = new InputPort<string>();

        [ScriptPort("context", "The Unity Object context of the message.")]
        [AllowNull]
        private InputPort<UnityEngine.Object> context = new InputPort<UnityEngine.Object>();

        [ScriptPort("logLevel", "The log level.")]
        private InputPort<DebugLogLevels> logLevel = new InputPort<DebugLogLevels>(DebugLogLevels.Info);

        [ScriptPort("arg1", "The first argument to print.")]
        private InputPort<object> arg1 = new InputPort<object>();

        [ScriptPort("arg2", "The second argument to print.")]
        private InputPort<object> arg2 = new InputPort<object>();

        [ScriptPort("arg3", "The third argument to print.")]
        private InputPort<object> arg3 = new InputPort<object>();
    }
}
