using System;
using System.Collections.Generic;
using UnityEngine;

namespace Movement.Splines
{
    [Serializable]
    public class QuadraticBezierCurve : SplineBase
    {
        #region Fields
        [SerializeField]
        private Vector3
            startPoint,
            control,
            endPoint;

        #endregion

        #region Properties
        public override int PointCount => 3;

        public override IEnumerable<Vector3> Points
        {
            get
            {
                yield return startPoint;

                yield return control;

                yield return endPoint;
            }
        }

        #endregion

        #region Constructors
        public QuadraticBezierCurve()
        {
            Reset();
        }

        public QuadraticBezierCurve(Vector3 start, Vector3 control, Vector3 end)
        {
            Set(start, control, end);
        }

        #endregion

        #region Methods
        public override void Reset()
        {
            startPoint = new Vector3(0, 0, 0);
            control = new Vector3(0, 2, 2);
            endPoint = new Vector3(0, 0, 4);

            CalculateDistance();
        }

        public override Vector3 GetPoint(int index)
        {
            // Return the control point at the input index.

            if (index == 0)
            {
                return startPoint;
            }
            else if (index == 1)
            {
                return control;
            }
            else if (index == 2)
            {
                return endPoint;
            }

            return Vector3.zero;
        }

        public void Set(Vector3 startPoint, Vector3 control, Vector3 endPoint)
        {
            this.startPoint = startPoint;
            this.control = control;
            this.endPoint = endPoint;
            CalculateDistance();
        }

        public override void SetPoint(int index, Vector3 point)
        {
            // Set the control point of the input index.

            if (index == 0)
            {
                startPoint = point;
            }
            else if (index == 1)
            {
                control = point;
            }
            else if (index == 2)
            {
                endPoint = point;
            }
        }

        public override void DrawGizmos(Transform transform = null, float controlPointScale = 1F, int steps = 100)
        {
            float size = controlPointScale * SplineBase.GizmoSphereSize;

            base.DrawGizmos(transform, controlPointScale, steps);

            if (size > 0F)
            {
                if (transform != null)
                {
                    Vector3 point1 = transform.TransformPoint(startPoint);
                    Vector3 point2 = transform.TransformPoint(control);
                    Vector3 point3 = transform.TransformPoint(endPoint);

                    // Draw points as spheres.

                    Gizmos.DrawSphere(point1, SplineBase.GizmoSphereSize);
                    Gizmos.DrawSphere(point2, SplineBase.GizmoSphereSize);
                    Gizmos.DrawSphere(point3, SplineBase.GizmoSphereSize);
                }
                else
                {
                    // Draw points as spheres.

                    Gizmos.DrawSphere(startPoint, SplineBase.GizmoSphereSize);
                    Gizmos.DrawSphere(control, SplineBase.GizmoSphereSize);
                    Gizmos.DrawSphere(endPoint, SplineBase.GizmoSphereSize);
                }
            }
        }

        public override void DrawGizmosWithIcons(string iconName, int selectedIndex = -1, string selectedIconName = null, Transform transform = null, int steps = 100)
        {
            base.DrawGizmosWithIcons(iconName, selectedIndex, selectedIconName, transform, steps);

            Vector3 point1 = startPoint;
            Vector3 point2 = control;
            Vector3 point3 = endPoint;

            if (transform != null)
            {
                point1 = transform.TransformPoint(point1);
                point2 = transform.TransformPoint(point2);
                point3 = transform.TransformPoint(point3);
            }

            Gizmos.DrawIcon(point1, selectedIndex == 0 ? selectedIconName : iconName, false);
            Gizmos.DrawIcon(point2, selectedIndex == 1 ? selectedIconName : iconName, false);
            Gizmos.DrawIcon(point3, selectedIndex == 2 ? selectedIconName : iconName, false);
        }

        public override Vector3 Evaluate(float t)
        {
            // Clamp "t" between zero, and one.

            t = Mathf.Clamp01(t);

            // Analyze the quadratic Bezier equation.

            float r = 1F - t;

            /*

            Quadratic Bezier Curve: B(t) = (1 - t)^2 * p0 + 2 * (1 - t) * t * p1 + t^2 * p2

            (1 - t)^2 * p0 = p0 - 2 * p0 * t + p0 * t^2
            2 * (1 - t) * t * p1 = 2 * t * p1 - 2 * p1 * t^2
            t^2 * p2 = p2 * t^2

            (1 - t)^2 * p0 + 2 * (1 - t) * t * p1 + t^2 * p2 = p2 * t^2 + 2 * t * p1 - 2 * p1 * t^2 + p0 - 2 * p0 * t + p0 * t^2
            (1 - t)^2 * p0 + 2 * (1 - t) * t * p1 + t^2 * p2 = t^2 * (p2 - 2 * p1 + p0) + t * (2 * p1 - 2 * p0)  + p0

            Result: At^2 + Bt + C

            A = p2 - 2 * p1 + p0
            B = 2 * p1 - 2 * p0
            C = p0

            */

            return r * r * startPoint + 2 * r * t * control + t * t * endPoint;
        }

        public override Vector3 EvaluateVelocity(float t)
        {
            // Clamp "t" between zero, and one.

            t = Mathf.Clamp01(t);

            // Analyze the derivative of the quadratic Bezier equation.

            /*

            Quadratic Bezier Curve (Velocity): B'(t) = 2(P0 + P2 - 2P1)t + 2(P1 - P0)

            Result: vel = at + b

            a = 2(P0 + P2 - 2P1)
            b = 2(P1 - P0)

            */

            return 2F * startPoint * (t - 1F) - 2F * control * (2F * t - 1F) + 2F * endPoint * t;
        }

        public override Vector3 EvaluateAcceleration(float t)
        {
            // Clamp "t" between zero, and one.

            t = Mathf.Clamp01(t);

            // Analyze the second derivative of the quadratic Bezier equation.

            /*

            Quadratic Bezier Curve (Acceleration): B''(t) = 2(P2 - 2P1 + P0)

            Result: acc = 2 * P0 - 4 * P1 + 2 * P2

            */

            return 2F * startPoint - 4F * control + 2F * endPoint;
        }
        #endregion
    }
}
