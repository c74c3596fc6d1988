/*
 * Scrolls a renderer's material along V by writing a wrapping 0..1 value to the _AnimateV property
 * every frame. UvAnimInit runs after vSpeed, vSpeedLast and vAccTime are set. It ramps the scroll
 * velocity from its current value toward vSpeed in unscaled time, so the scroll keeps running when
 * the time scale is zero.
 */
using UnityEngine;

public class EffectsUvAnim : MonoBehaviour {

	[HideInInspector]
	public float vSpeed;
	[HideInInspector]
	public float vSpeedLast;
	[HideInInspector]
	public float vAccTime;
	[HideInInspector]
	public bool isAccelerating;

	Renderer rend;
	float vAcceleration;
	float vBuffer;
	bool isDecelerating;
	float vVelocity;

	public void UvAnimInit () {
		isAccelerating = true;
		isDecelerating = false;

		if(vAccTime <= 0) {
			vVelocity = vSpeed;
			isAccelerating = false;
		} else {
			// For example, vSpeed 1 and vAccTime 2 give 0.5 per second, reaching full speed two
			// seconds after starting from rest.
			vAcceleration = vSpeed / vAccTime;
		}

		// A slowdown is detected from the previous target speed, not the live velocity, and it
		// flips the acceleration's sign.
		if(vSpeed - vSpeedLast < 0) {
			vAcceleration = vAcceleration * -1;
			isDecelerating = true;
		}

		if(vSpeed == 0) {
			// A zero target would give zero acceleration above, so the rate is taken from the
			// current velocity instead.
			vAcceleration = -vVelocity / vAccTime;
		}
	}

	void Start () {
	
		rend = GetComponent<Renderer>();

	}

	void Update () {

		if(isAccelerating) {
			vVelocity = vVelocity + Time.unscaledDeltaTime * vAcceleration;
			if(!isDecelerating && vVelocity > vSpeed) {
				isAccelerating = false;
				vVelocity = vSpeed;
			}
			if(isDecelerating && vVelocity <= vSpeed) {
				isAccelerating = false;
				vVelocity = vSpeed;
			}
		}

		vBuffer = vBuffer + Time.unscaledDeltaTime * vVelocity;
		// Wraps to [0, 1) so the offset never grows without bound.
		vBuffer = Mathf.Repeat(vBuffer, 1);
		// Renderer.material gives this renderer its own material instance, so other objects that
		// share the material do not scroll.
		rend.material.SetFloat("_AnimateV", vBuffer);

	}

}
