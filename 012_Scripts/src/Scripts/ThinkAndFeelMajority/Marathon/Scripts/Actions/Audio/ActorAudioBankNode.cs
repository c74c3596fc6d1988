/*
 * Script action that finds an ActorAudioBank on the given actor or its children and outputs the
 * first clip whose name matches exactly. When no match is found, it outputs null.
 */
using CytaZa;
using UnityEngine;

/// <summary>
/// A system to get audioclips from any actor by name
/// </summary>
[ScriptNode("Actions/Custom/AudioBank/Get AudioClip", "Returns audio clip with name from specified actor.")]
public class ActorAudioBankNode : ScriptAction
{
	[ScriptPort("actor", "The Actor.")]
	InputPort<ScriptActor> actor = new InputPort<ScriptActor>();

	[ScriptPort("audioName", "The audio clip name.")]
	InputPort<string> audioName = new InputPort<string>();

	[ScriptPort("audioClip", "The audio clip.")]
	OutputPort<AudioClip> result = new OutputPort<AudioClip>();

	protected override void OnExecuted()
	{
		AudioClip clip = null;
		ScriptActor actorTarget = actor.GetValue();
		if (actorTarget != null)
		{
			// Only the first bank in the hierarchy is searched. A missing bank is logged, while a
			// null actor or an unknown name just yields null without a log.
			ActorAudioBank bank = actorTarget.GetComponentInChildren<ActorAudioBank>();
			if (bank != null)
				clip = bank.GetClipWithName(audioName);
			else
				Debug.LogError("No ActorAudioBank found on actor object", actorTarget.GameObject);
		}
		// Always written, so a clip from an earlier run is not left on the port.
		result.Value = clip;
		SetAsDone();
	}


}
