/*
 * Writes a normalized viewport rect to a Camera when one is present, then calls SetAsDone on
 * either path.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera Rect", "Sets where on the screen the camera is rendered in normalized coordinates.", UnityDocsFunction = "Camera-rect")]
	sealed class CameraSetRect : ScriptAction
	{
		[ScriptPort("rect", "The rect value to set for the Camera.")]
		InputPort<Rect> rect = new InputPort<Rect>( new Rect(0f, 0f, 1f, 1f) );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if( _camera != null )
			{
				_camera.rect = rect.GetValue();
				
			}

			SetAsDone();
		}
	}







}
