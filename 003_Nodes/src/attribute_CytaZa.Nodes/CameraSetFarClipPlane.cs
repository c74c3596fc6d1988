/*
 * Sets a Camera's far clip plane from its input when the camera is present, then calls SetAsDone
 * whether or not the write happened.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera FarClipPlane", "Sets the far clip plane of a Camera.", UnityDocsFunction = "Camera-farClipPlane")]
	sealed class CameraSetFarClipPlane : ScriptAction
	{
		[ScriptPort("farClipPlane", "The far clip plane value to set for the Camera.")]
		InputPort<float> farClipPlane = new InputPort<float>( 1000 );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				_camera.farClipPlane = farClipPlane.GetValue();
				
			}

			SetAsDone();
		}
	}







}
