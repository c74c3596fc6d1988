/*
 * Applies the cullingMask input to a Camera when one is present; a missing camera leaves
 * everything unchanged before SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera CullingMask", "Sets the culling mask of a Camera.", UnityDocsFunction = "Camera-cullingMask")]
	sealed class CameraSetCullingMask : ScriptAction
	{
		[ScriptPort("cullingMask", "The culling mask value to set for the Camera.")]
		InputPort<LayerMask> cullingMask = new InputPort<LayerMask>( -1 );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				// LayerMask converts implicitly to the int that Camera.cullingMask expects.
				_camera.cullingMask = cullingMask.GetValue();
				
			}

			SetAsDone();
		}
	}







}
