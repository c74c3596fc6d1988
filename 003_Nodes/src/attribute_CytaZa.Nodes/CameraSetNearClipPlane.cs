/*
 * Assigns the nearClipPlane input to a Camera's near clip plane if a camera arrives, then calls
 * SetAsDone on both paths.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera NearClipPlane", "Sets the near clip plane of a Camera.", UnityDocsFunction = "Camera-nearClipPlane")]
	sealed class CameraSetNearClipPlane : ScriptAction
	{
		[ScriptPort("nearClipPlane", "The near clip plane value to set for the Camera.")]
		InputPort<float> nearClipPlane = new InputPort<float>( 0.3f );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				_camera.nearClipPlane = nearClipPlane.GetValue();
				
			}

			SetAsDone();
		}
	}







}
