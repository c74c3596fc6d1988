/*
 * Graph action that starts a screen fade through the EffectsFade component on the main camera. It
 * throws when the component or its console is missing. Otherwise it copies the fade options onto
 * the component and calls FadeStart. A non-blocking node completes at once; a blocking one stays
 * running until Update sees the component raise isDone.
 */
using System;
using UnityEngine;
using CytaZa;

[ScriptNode("Actions/Effects/Fade Screen", "Capture frame and then fade from that frame")]
public class EffectsFadeNode : ScriptAction {

	[ScriptPort("Wait ", "[True] Wait until fade is complete then continue [False] Continue instantly")]
	InputPort<bool> blocking = new InputPort<bool>(false);
	[ScriptPort("Fade to target ", "[True] Fade toward screenshot/color, [False] Fade from screenshot/color")]
	InputPort<bool> fadeIn = new InputPort<bool>(true);
	[ScriptPort("Seconds ", "Fade length in seconds")]
	InputPort<float> fadeLength = new InputPort<float>(1.0f);
	[ScriptPort("Capture image ", "[True] Capture image before any fading, [False] Do not capture anything")]
	InputPort<bool> capture = new InputPort<bool>(false);
	[ScriptPort("Fade color ", "[True] Fade to/from color, [False] Fade to/from \"current\" screenshot in memory")]
	InputPort<bool> fadeToColor = new InputPort<bool>(false);
	[ScriptPort("Color ", "The color to fade into")]
	InputPort<Color> color = new InputPort<Color>();

	EffectsFade script;

	protected override void OnExecuted() {

		// Looked up on every execution, so a change of main camera between runs is picked up.
		script = Camera.main.GetComponent<EffectsFade>();

		if(!script || !script.console) {
			throw new Exception("Effectsconsole is missing");
		}

		bool wait = blocking.GetValue();

		script.isFadeIn = fadeIn.GetValue();
		script.isCapturing = capture.GetValue();
		script.isFadeToColor = fadeToColor.GetValue();
		script.fadeColor = color.GetValue();
		script.FadeStart(fadeLength.GetValue(), wait);

		if(!wait) {
			SetAsDone();
		}
	}

	public override void Update(float dt) {

		if(script.isDone) {
			// Clearing the flag consumes it, so the next blocking fade waits for its own
			// completion instead of finishing on a leftover true.
			script.isDone = false;
			SetAsDone();
		}

	}
};
