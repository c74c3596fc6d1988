/*
 * Waits until a script holder's script is no longer active. It finishes right away when there is
 * no holder or its script is already inactive, and otherwise re-checks on each update.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Script/Script WaitForFinish", "Waits for a script to finish.")]
	sealed class ScriptWaitForFinishScriptAction : ScriptAction
	{
		[ScriptPort("script", "The script to wait for.")]
		InputPort<ScriptHolder> script = new InputPort<ScriptHolder>();

		ScriptHolder scriptHolder;

		protected override void OnExecuted()
		{
			scriptHolder = script.GetValue();
			if (scriptHolder == null || !scriptHolder.ScriptActive)
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// The same condition as in OnExecuted is checked every tick, so deactivation is noticed on
		/// the following update.
		/// </summary>
		public override void Update(float dt)
		{
			if (scriptHolder == null || !scriptHolder.ScriptActive)
			{
				SetAsDone();
			}
			base.Update(dt);
		}

	}

}
