/*
 * Graph action that changes the V scroll speed of an EffectsUvAnim on an object found by name. It
 * throws when the object or the component is missing. Otherwise it stores the old target speed,
 * sets the new speed and ramp time, and calls UvAnimInit. With Wait off it completes at once; with
 * Wait on, Update completes it once the component stops accelerating.
 */
using System;
using UnityEngine;
using CytaZa;

    [ScriptNode("Actions/Effects/Animate V", "UVanimate targeted object in V direction")]
    public class EffectsThreadNode : ScriptAction {
		
		[ScriptPort("Object name ", "Target this object for animation")]
		InputPort<string> objectName =  new InputPort<string>("Hi");
		[ScriptPort("V Acc seconds ", "Time until target speed is reached")]
		InputPort<float> vAccTime =  new InputPort<float>(3.0f);
		[ScriptPort("V target speed ", "The maximum speed this objects V axis is being animated")]
        InputPort<float> vAccSpeed =  new InputPort<float>(1.0f);
        [ScriptPort("Wait ", "[True] Wait until target speed is reached then continue [False] Continue instantly")]
		InputPort<bool> isWaiting =  new InputPort<bool>(true);

		GameObject target;
		EffectsUvAnim anim;

		protected override void OnExecuted()
		{		
			// GameObject.Find searches only active objects, so an inactive target counts as not
			// found.
			target = GameObject.Find(objectName.GetValue());

			if(target) {
				anim = target.GetComponent<EffectsUvAnim>();
				if(anim) {
					// The previous target is saved first so UvAnimInit can tell a slowdown from a
					// speed-up.
					anim.vSpeedLast = anim.vSpeed;
					anim.vSpeed = vAccSpeed.GetValue();
					anim.vAccTime = vAccTime.GetValue();
					anim.UvAnimInit();

					if(!isWaiting.GetValue()) {
						SetAsDone();
					}
				} else {
					throw new Exception(String.Format("Component \"EffectsUvAnim.cs\" could not be found in object \"{0}\".\n", objectName.GetValue()));
				}
			} else {
				throw new Exception(String.Format("The targeted object \"{0}\" could not be found.\n", objectName.GetValue()));
			}
		}

		public override void Update(float dt) {
			// With a ramp time of zero or less, UvAnimInit clears isAccelerating at once, so the
			// first Update finishes a waiting node.
			if(!anim.isAccelerating && isWaiting.GetValue()) {
				SetAsDone();
			}
		}

	}
