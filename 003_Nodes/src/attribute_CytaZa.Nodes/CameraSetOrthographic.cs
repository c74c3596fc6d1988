/*
 * Switches a Camera between orthographic and perspective projection from the boolean input,
 * skipping the write when no camera is supplied.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera Orthographic", "Sets the orthographic mode of a Camera.", UnityDocsFunction = "Camera-orthographic")]
	sealed class CameraSetOrthographic : ScriptAction
	{
		[ScriptPort("orthographic", "The orthographic value to set for the Camera.")]
		InputPort<bool> orthographic = new InputPort<bool>( false );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if( _camera != null )
			{
				_camera.orthographic = orthographic.GetValue();
				
			}

			SetAsDone();
		}
	}







}
