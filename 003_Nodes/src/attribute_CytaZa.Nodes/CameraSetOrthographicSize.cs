/*
 * Sets a Camera's orthographic size from its input when the camera is present, then calls
 * SetAsDone regardless.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera OrthographicSize", "Sets the orthographic size of a Camera.", UnityDocsFunction = "Camera-orthographicSize")]
	sealed class CameraSetOrthographicSize : ScriptAction
	{
		/// <summary>
		/// AllowOnlyPositive marks the port, but OnExecuted itself applies no sign check before
		/// assigning.
		/// </summary>
		[AllowOnlyPositive]
		[ScriptPort("orthographicSize", "The orthographic size value to set for the Camera.")]
		InputPort<float> orthographicSize = new InputPort<float>( 5 );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if( _camera != null )
			{
				// This size takes visible effect only while the camera is in orthographic mode.
				_camera.orthographicSize = orthographicSize.GetValue();
				
			}

			SetAsDone();
		}
	}







}
