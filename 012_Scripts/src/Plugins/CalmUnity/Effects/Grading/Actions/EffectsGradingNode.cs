/*
 * Graph action that sets the screen colour-grading blend between two lookup textures. Problems are
 * logged rather than thrown, and the node always completes. On the first run with valid input it
 * sets up the EffectsGrading component on the main camera and enables it only when the console's
 * isAmplify is on. Blend values are applied only while isAmplify is set.
 */
using System;
using UnityEngine;
using CytaZa;

	[ScriptNode("Actions/Effects/Colorgrade Screen", "")]
	public class EffectsGradingNode : ScriptAction {
		
		[ScriptPort("Weight ", "Weight towards target LUT (between 0-1)")]
		InputPort<float> weightInput =  new InputPort<float>(0.0f);
		[ScriptPort("LUT 0", "")]
		InputPort<Texture2D> LUT0 =  new InputPort<Texture2D>(null);
		[ScriptPort("LUT 1", "")]
		InputPort<Texture2D> LUT1 =  new InputPort<Texture2D>(null);

		protected override void OnExecuted()
		{		
			EffectsConsole console = Camera.main.GetComponent<EffectsConsole>();

			if(!LUT0.GetValue() || !LUT1.GetValue()) {
				Debug.LogError("No LUT texture, the node is red for a reason ;)\n");
			} else
			if(!console) {
				Debug.LogError("Console missing. Add EffectsConsole.cs to Camera.main\n");
			} else
			if(!EffectsGrading.grading) {
				// Reached only while the static EffectsGrading.grading is unset; the component is
				// registered on the console.
				EffectsGrading grading = Camera.main.gameObject.GetComponent<EffectsGrading>();
				grading.Init();
				grading.enabled = console.isAmplify;
				console.grading = grading;
			}

			if(LUT0.GetValue() && LUT1.GetValue() && console && console.isAmplify) {
				// Uses the static instance rather than the local one from the setup branch above.
				EffectsGrading grading = EffectsGrading.grading;
				// Clamped to 0..1, so 1.4 becomes 1 and -0.2 becomes 0.
				grading.BlendAmount = Mathf.Clamp01(weightInput.GetValue());
				grading.LutTexture = LUT0.GetValue();
				grading.LutBlendTexture = LUT1.GetValue();
			}
	
			SetAsDone();
		}
	}
