/*
 * Writes the fieldOfView input to a Camera when one is given; without a camera it only calls
 * SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Camera/Set/Set Camera FieldOfView", "Sets the field of view of a Camera.", UnityDocsFunction = "Camera-fieldOfView")]
	sealed class CameraSetFieldOfView : ScriptAction
	{
		/// <summary>
		/// Range declares 1 to 179 around the initial 60, yet OnExecuted forwards whatever value
		/// the port returns.
		/// </summary>
		[Range(1f, 179f)]
		[ScriptPort("fieldOfView", "The field of view value to set for the Camera.")]
		InputPort<float> fieldOfView = new InputPort<float>( 60 );

		[ScriptPort("camera", "The Camera.")]
		InputPort<Camera> camera = new InputPort<Camera>();

		protected override void OnExecuted ()
		{
			Camera _camera = camera.GetValue();

			if (_camera != null)
			{
				_camera.fieldOfView = fieldOfView.GetValue();
				
			}

			SetAsDone();
		}
	}






}
