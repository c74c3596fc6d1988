/*
 * Base for script nodes that start a chain of actions when something happens. An event fires its
 * onEvent trigger at most once at a time. isTriggered is set when the event fires and is cleared
 * on trigger completion or on init and deinit, so occurrences in between are rejected with false.
 * In the editor, a node with a breakpoint enters the debugger before the trigger fires.
 */
namespace CytaZa {
	public abstract class ScriptEvent : ScriptNode {
		private static readonly UnityEngine.Color BreakpointColor = new UnityEngine.Color(1.0f, 0.5f, 0.0f, 1.0f);
		private static readonly UnityEngine.Color NormalColor = UnityEngine.Color.yellow;
		public override UnityEngine.Color BackgroundColor {
			get {
				return !ActiveBreakpoint ? NormalColor : BreakpointColor;
			}
		}
		public bool IsBusy {
			get {
				return isTriggered;
			}
		}
		protected virtual bool CanBindTo {
			get {
				return false;
			}
		}
		[ScriptPort("onEvent", "The actions triggered when this event occurs.")]
		private TriggerPort onEvent = new TriggerPort();
		private bool isTriggered = false;
		public ScriptEvent() {
			// Events that cannot be bound to have bindings switched off on all their input ports.
			if (!CanBindTo) {
				InputPort[] inputPorts = InputPorts;
				if (inputPorts != null) {
					for (int i = 0;i < inputPorts.Length;i++) {
						inputPorts[i].AllowBindings = false;
					}
				}
			}
		}
		public virtual void Update(float dt) {
		}
		internal void TriggerPort_Completed(TriggerPort trigger) {
			ResetOutputPortValues();
		}
		internal bool OnEventOccured(IScriptExecutor executor, ScriptCallstack callstack) {
			if (!isTriggered) {
				isTriggered = true;
				if (UnityEngine.Application.isEditor && HasBreakpoint) {
					ScriptDebugger.OnEnterBreakpoint(this, callstack, null);
				}
				onEvent.Trigger(executor);
				return true;
			}
			else return false;
		}
		protected override void OnInit(bool stage) {
			isTriggered = false;
			// Only stage-level init subscribes to completion, matching the unsubscription in
			// OnDeinit; without it isTriggered would never clear after firing.
			if (stage) {
				onEvent.Completed += OnEventTriggerDone;
			}
			base.OnInit(stage);
		}
		protected override void OnDeinit(bool stage) {
			isTriggered = false;
			if (stage) {
				onEvent.Completed -= OnEventTriggerDone;
			}
			base.OnDeinit(stage);
		}
		/// <summary>
		/// Uses the node's linked executor and passes no callstack to the debugger.
		/// </summary>
		protected bool OnEventOccured() {
			return OnEventOccured(LinkedExecutor);
		}
		protected bool OnEventOccured(IScriptExecutor executor) {
			if (!isTriggered) {
				isTriggered = true;
				if (UnityEngine.Application.isEditor && HasBreakpoint) {
					ScriptDebugger.OnEnterBreakpoint(this, null, null);
				}
				onEvent.Trigger(executor);
				return true;
			}
			else return false;
		}
		protected virtual void OnEventExecutionFinished() {
		}
		private void OnEventTriggerDone(TriggerPort trigger) {
			isTriggered = false;
			OnEventExecutionFinished();
		}
	}
}
