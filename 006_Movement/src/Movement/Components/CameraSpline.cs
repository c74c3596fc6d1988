/*
 * Exposes a serialized CameraCatmullRom as this component's spline, creating a default one the
 * first time Spline is read while the field is null.
 */
using UnityEngine;

using Movement.Splines;

namespace Movement.Components
{
    public class CameraSpline : SplineBehaviour
    {
        [SerializeField]
        private CameraCatmullRom spline;

        public override SplineBase Spline
        {
            get
            {
                if (spline == null)
                {
                    spline = new CameraCatmullRom();
                }
                
                return spline;
            }
        }
    }
}
