/*
 * Sets a Camera's clear flags from the clearFlags input, skips the write when no camera arrives,
 * then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera ClearFlags", "Sets the clear flags of a Camera.", UnityDocsFunction = "Camera-clearFlags")]
	sealed class CameraSetClearFlags : ScriptAction
	{
		[ScriptPort("clearFlags", "The clear flags value to set for the Camera.")]
		InputPort<CameraClearFlags> clearFlags = new InputPort<CameraClearFlags>( CameraClearFlags.SolidColor );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				_camera.clearFlags = clearFlags.GetValue();
				
			}

			SetAsDone();
		}
	}







}
