/*
 * Holds the global play, pause and breakpoint state that script execution consults and editor
 * debugging tools drive. Hitting a breakpoint records the current frame and asks Unity to pause.
 * CanContinue then blocks execution for the rest of that frame; on any later frame it runs the
 * stored resume callback and clears the breakpoint. Pause and resume changes are forwarded to a
 * registered debugger client, and registering a server stops the previous one before starting the
 * new one.
 */
using UnityEngine;

namespace CytaZa {
	internal static class ScriptDebugger {
		public static bool IsPlaying { get { return isPlaying; } internal set { isPlaying = value; } }
		public static bool IsPaused { get { return isPaused; } internal set { isPaused = value; } }
		public static bool IsBreakpointPause { get { return isBreakpointPause; } }
		public static ScriptNode ActiveBreakpointNode { get { return breakpointNode; } }
		internal delegate void BreakpointActivatedCallback(ScriptNode node, ScriptCallstack callstack);
		internal delegate void BreakpointResumeCallback();
		public static bool BreakOnError { get { return breakOnError; } set { breakOnError = value; } }
		private static bool isPlaying = false;
		private static bool isPaused = false;
		private static bool isBreakpointPause = false;
		/// <summary>
		/// Frame on which the breakpoint was hit; -1 when no breakpoint is active.
		/// </summary>
		private static int breakpointFrameCount = -1;
		private static ScriptNode breakpointNode = null;
		private static BreakpointResumeCallback resumeCallback = null;
		private static BreakpointActivatedCallback activatedBreakpointCallback = null;
		internal static BreakpointActivatedCallback ActivatedBreakpointCallback { get { return activatedBreakpointCallback; } set { activatedBreakpointCallback = value;} }
		private static bool breakOnError = false;
		private static IDebuggerClient debuggerClient = null;
		private static IDebuggerServer debuggerServer = null;
		internal static void OnEnterBreakpoint(ScriptNode node, ScriptCallstack callstack, BreakpointResumeCallback resumeCallback) {
			isBreakpointPause = true;
			breakpointFrameCount = Time.frameCount;
			breakpointNode = node;
			ScriptDebugger.resumeCallback = resumeCallback;
			// Debug.Break pauses play mode at the end of the current frame, so the activated
			// callback below still runs first. Its exceptions are logged rather than thrown back
			// into script execution.
			Debug.Break();
			if (activatedBreakpointCallback != null) {
				try {
					activatedBreakpointCallback(node, callstack);
				}
				catch (System.Exception ex) {
					Debug.LogException(ex);
				}
			}
		}
		internal static bool CanContinue() {
			if (isBreakpointPause) {
				// Still the breakpoint's frame, so execution must wait until the editor is stepped
				// or resumed.
				if (Time.frameCount == breakpointFrameCount) return false;
				if (resumeCallback != null) {
					try {
						resumeCallback();
					}
					catch (System.Exception ex) {
						Debug.LogException(ex);
					}
				}
				isBreakpointPause = false;
				breakpointFrameCount = -1;
				breakpointNode = null;
				resumeCallback = null;
			}
			return true;
		}
		internal static void OnPlay() {
			if (!isPlaying) {
				isPlaying = true;
			}
		}
		/// <summary>
		/// Stopping discards any breakpoint pause without calling its resume callback.
		/// </summary>
		internal static void OnStop() {
			if (isPlaying) {
				isPlaying = false;
				isBreakpointPause = false;
				breakpointFrameCount = -1;
				breakpointNode = null;
				resumeCallback = null;
			}
		}
		internal static void OnPaused() {
			if (!isPaused) {
				isPaused = true;
				if (debuggerClient != null) {
					debuggerClient.Pause();
				}
			}
		}
		internal static void OnResume() {
			if (isPaused) {
				isPaused = false;
				if (debuggerClient != null) {
					debuggerClient.Resume();
				}
			}
		}
		internal static void RegisterClient(IDebuggerClient client) {
			debuggerClient = client;
		}
		internal static void RegisterServer(IDebuggerServer server) {
			if (debuggerServer != null) {
				debuggerServer.Stop();
			}
			debuggerServer = server;
			if (server != null) {
				server.Start();
			}
		}
	}
}
