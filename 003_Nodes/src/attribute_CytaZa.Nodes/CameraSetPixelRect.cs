/*
 * Sets where a Camera renders on screen in pixel coordinates from the rect input, skipping the
 * write when no camera is supplied.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera PixelRect", "Sets where on the screen the camera is rendered in pixel coordinates.", UnityDocsFunction = "Camera-pixelRect")]
	sealed class CameraSetPixelRect : ScriptAction
	{
		[ScriptPort("pixelRect", "The pixel rect value to set for the Camera.")]
		InputPort<Rect> pixelRect = new InputPort<Rect>( new Rect(0f, 0f, 800f, 600f) );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if( _camera != null )
			{
				_camera.pixelRect = pixelRect.GetValue();
				
			}

			SetAsDone();
		}
	}







}
