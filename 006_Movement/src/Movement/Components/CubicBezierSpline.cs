/*
 * Backs this component with a serialized CubicBezierCurve and lazily creates a default curve on
 * first access, so Spline never returns null.
 */
using UnityEngine;

using Movement.Splines;

namespace Movement.Components
{
    public class CubicBezierSpline : SplineBehaviour
    {
        [SerializeField]
        private CubicBezierCurve spline;

        public override SplineBase Spline
        {
            get
            {
                if (spline == null)
                {
                    spline = new CubicBezierCurve();
                }
                
                return spline;
            }
        }
    }
}
