/*
 * Compares two actor inputs by object identity and continues down the true branch when both refer
 * to the same actor, otherwise down the false branch.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Logics/Actor Equals", "Verifies if two actors are the same.")]
	sealed class ActorEqualsScriptAction : BranchScriptAction
	{
		[ScriptPort("actorA", "The actor to compare.")]
		private InputPort<ScriptActor> actorA = new InputPort<ScriptActor>();

		[AllowNull()]
		[ScriptPort("actorB", "The actor to compare with.")]
		private InputPort<ScriptActor> actorB = new InputPort<ScriptActor>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			var actorA = this.actorA.GetValue();
			var actorB = this.actorB.GetValue();
			// ReferenceEquals ignores any overridden equality, so two distinct actor objects never
			// match, while two null references do.
			if (ReferenceEquals(actorA, actorB))
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}
	}
}
