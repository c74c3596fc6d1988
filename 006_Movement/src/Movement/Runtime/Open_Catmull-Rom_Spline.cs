using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// The open catmull-rom spline component.
    /// </summary>
    public class OpenCatmullRomSpline : SplineBehaviour
    {
        /// <summary>
        /// The open catmull-rom spline itself.
        /// </summary>
        [SerializeField]
        private Splines.OpenCatmullRom spline;

        /// <summary>
        /// The spline that this script holds.
        /// </summary>
        public override Splines.SplineBase Spline
        {
            get
            {
                if (spline == null)
                    spline = new Splines.OpenCatmullRom();

                return spline;
            }
        }
    }
}
