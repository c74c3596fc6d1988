using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// The quadratic bezeir spline component.
    /// </summary>
    public class QuadraticBezierSpline : SplineBehaviour
    {
        /// <summary>
        /// The quadratic bezier spline itself.
        /// </summary>
        [SerializeField]
        private Splines.QuadraticBezierCurve spline;

        /// <summary>
        /// The spline that this script holds.
        /// </summary>
        public override Splines.SplineBase Spline
        {
            get
            {
                if (spline == null)
                    spline = new Splines.QuadraticBezierCurve();

                return spline;
            }
        }
    }
}
