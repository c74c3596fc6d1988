/*
 * Copies the depth input onto a Camera's depth if a camera is supplied, does nothing otherwise,
 * and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera Depth", "Sets the depth of a Camera.", UnityDocsFunction = "Camera-depth")]
	sealed class CameraSetDepth : ScriptAction
	{
		/// <summary>
		/// The Range attribute declares -100 to 100, but OnExecuted passes the value through
		/// without clamping it.
		/// </summary>
		[Range(-100f, 100f)]
		[ScriptPort("depth", "The depth value to set for the Camera.")]
		InputPort<float> depth = new InputPort<float>( 0 );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				_camera.depth = depth.GetValue();
				
			}

			SetAsDone();
		}
	}






}
