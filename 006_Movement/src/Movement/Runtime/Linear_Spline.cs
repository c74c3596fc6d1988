using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// The linear spline component.
    /// </summary>
    public class LinearSpline : SplineBehaviour
    {
        /// <summary>
        /// The linear spline itself.
        /// </summary>
        [SerializeField]
        private Splines.LinearCurve spline;

        /// <summary>
        /// The spline that this script holds.
        /// </summary>
        public override Splines.SplineBase Spline
        {
            get
            {
                if (spline == null)
                    spline = new Splines.LinearCurve();

                return spline;
            }
        }
    }
}
