/*
 * Serves a serialized ClosedCatmullRom as the component's spline, and the Spline getter builds a
 * default instance when the field is still null.
 */
using UnityEngine;

using Movement.Splines;

namespace Movement.Components
{
    public class ClosedCatmullRomSpline : SplineBehaviour
    {
        [SerializeField]
        private ClosedCatmullRom spline;

        public override SplineBase Spline
        {
            get
            {
                if (spline == null)
                {
                    spline = new ClosedCatmullRom();
                }
                
                return spline;
            }
        }
    }
}
