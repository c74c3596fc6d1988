/*
 * Graph action that points a camera controller at a target. On each execution it reads the focus
 * point and throws if none is set. It then reuses the static EffectsEvilCamera.evilCamera, or,
 * when neither that nor this node's own created object exists, it creates a __CameraController
 * object with a new EffectsEvilCamera and calls EvilCameraInit. Finally it copies every port value
 * onto the controller and finishes at once.
 */
using System;
using UnityEngine;
using CytaZa;

[ScriptNode("Actions/Effects/Camera Aim", "Aim camera at defined target")]
public class EffectsEvilCameraNode : ScriptAction {

	[ScriptPort("Focus Point ", "The GameObject containing the transform that the main camera aim towards")]
	InputPort<GameObject> focusPoint = new InputPort<GameObject>();
	[ScriptPort("Active ", "[True] The camera will rotate, [False] camera won't rotate")]
	InputPort<bool> isActive = new InputPort<bool>(true);
	[ScriptPort("Outer ° Limit ", "The outer limit border in degrees from the cameras initial center")]
	InputPort<float> angleOuterLimits = new InputPort<float>(15.0f);
	[ScriptPort("Inner ° Limit ", "An inner zone (deadzone) of wich the camera doesn't rotate when within")]
	InputPort<float> angleCenterDead = new InputPort<float>(10.0f);
	[ScriptPort("Acceleration ", "How fast the camera reach its maximum rotational velocity")]
	InputPort<float> angleAccelerate = new InputPort<float>(3.0f);
	[ScriptPort("Deceleration ", "How fast the camera comes to halt from current rotational velocity")]
	InputPort<float> angleDecelerate = new InputPort<float>(3.0f);
	[ScriptPort("Velocity Max ", "The maximum speed of wich the camera rotates")]
	InputPort<float> angleVelocityMax = new InputPort<float>(55.0f);

	GameObject target;
	GameObject cameraObject; 

	protected override void OnExecuted() {


		// The port converts implicitly to its GameObject value.
		target = focusPoint;	

		if(target == null) { 
			throw new Exception("No GameObject assigned\n");
		}

		EffectsEvilCamera evilCamera = EffectsEvilCamera.evilCamera;

		// cameraObject remembers the object this node made, so running the node again never
		// creates a second one, even while the static instance is still unset.
		if(cameraObject == null && !evilCamera) {
			cameraObject = new GameObject("__CameraController");
			cameraObject.AddComponent<EffectsEvilCamera>();
			evilCamera = cameraObject.GetComponent<EffectsEvilCamera>();
			evilCamera.EvilCameraInit();
		}

		// Values are copied on every execution, so running the node again with new inputs retunes
		// the existing controller.
		evilCamera.isActive = isActive.GetValue();
		evilCamera.target = target;
		evilCamera.angleOuterLimits = angleOuterLimits.GetValue();
		evilCamera.angleCenterDead = angleCenterDead.GetValue();
		evilCamera.angleAccelerate = angleAccelerate.GetValue();
		evilCamera.angleDecelerate = angleDecelerate.GetValue();
		evilCamera.angleVelocityMax = angleVelocityMax.GetValue();

		SetAsDone();
	}

};
