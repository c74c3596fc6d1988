/*
 * Graph action that restarts the bounce of an EffectsFoliage component on a given object. It
 * writes the port values into the y components of the component's force and damping settings and
 * calls FoliageGlobalInit. It finishes at once, or, when Wait is set, finishes in Update once
 * isAnimating is false.
 */
using System;
using UnityEngine;
using CytaZa;

[ScriptNode("Actions/Effects/Foliage (alpha)", "")]
public class EffectsFoliageNode : ScriptAction {

	[ScriptPort("Object ref ", "")]
	InputPort<GameObject> foliageObjectSource = new InputPort<GameObject>();
	[ScriptPort("Initial Force Y ", "")]
	InputPort<float> initY = new InputPort<float>(0.0f);
	[ScriptPort("Force Y ", "")]
	InputPort<float> forceY = new InputPort<float>(40.0f);
	[ScriptPort("Damp Point Y ", "")]
	InputPort<float> dampenY = new InputPort<float>(0.25f);
	[ScriptPort("Damp Decrease Y ", "")]
	InputPort<float> dampDecreaseY = new InputPort<float>(0.4f);
	[ScriptPort("Damp % Y ", "")]
	InputPort<float> dampPercentY = new InputPort<float>(0.6f);
	[ScriptPort("Wait ", "[True] Wait for bounce to stop, [False] Continue immediately")]
	InputPort<bool> isWaiting = new InputPort<bool>(false);
	EffectsFoliage script;
	GameObject foliageObject;

	protected override void OnExecuted() {

		foliageObject = foliageObjectSource;
		// The exception below covers only a missing component; the object itself must already be
		// set for GetComponent to run.
		script = foliageObject.GetComponent<EffectsFoliage>();

		if(!script) {
			throw new Exception("Couldn't find component \"EffectsFoliage.cs\" on object.\n");
		}

		// Only y is written; x and z of these settings keep whatever the component already holds.
		script.forceInit.y = initY;
		script.force.y = forceY;
		script.dampen.y = dampenY;
		script.dampPercent.y = dampPercentY;
		script.dampDecrease.y = dampDecreaseY;
		script.FoliageGlobalInit();

		if(!isWaiting) {
			SetAsDone();
		}

	}

	public override void Update(float dt) {

		// Checked each frame; if isAnimating is already false on the first frame, the node
		// finishes right away.
		if(isWaiting == true && script.isAnimating == false) {
			SetAsDone();
		}
	}

};
