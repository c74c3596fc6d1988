/*
 * Provides visual-script action nodes that wrap UnityEngine Vector3 math. Each node declares its
 * inputs and outputs as attributed port fields. When the node runs, OnExecuted reads the input
 * ports, computes one Vector3 operation, writes the result to the output port and then calls
 * SetAsDone. The nodes keep no state between runs, with one exception: the smooth-damping node
 * reads its velocity from a script variable and writes the updated velocity back to it.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Outputs the dot product of the two input vectors as a float. For example, (1,2,3) and
    /// (4,5,6) give 4+10+18 = 32, and two perpendicular vectors give 0.
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Dot", "Calculates the dot product of two 3D vectors.", UnityDocsFunction = "Vector3.Dot")]
    internal sealed class Vec3DotScriptAction : ScriptAction
    {
        #region Private members

        [ScriptPort("inputA", "The first input.")]
        InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("inputB", "The second input.")]
        InputPort<Vector3> inputB = new InputPort<Vector3>();
        [ScriptPort("result", "The resulting dot product.")]
        OutputPort<float> result = new OutputPort<float>();

        #endregion

        protected override void OnExecuted()
        {
            var valueA = inputA.GetValue();
            var valueB = inputB.GetValue();

            result.Value = Vector3.Dot(valueA, valueB);

            SetAsDone();
        }
    }

    /// <summary>
    /// Scales a vector by a float, either multiplying or dividing each component as the
    /// calculation-type port selects. For example, (2,4,6) divided by 2 gives (1,2,3).
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Float Math", "Calculates a 3D Vector with a float.")]
    internal sealed class Vec3FloatMathScriptAction : ScriptAction
    {
        public enum CalcType
        {
            Multiply,
            Divide
        }

        #region Private members

        [ScriptPort("inputA", "The input 3D Vector.")]
        InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("inputB", "The input float.")]
        InputPort<float> inputB = new InputPort<float>();
        [ScriptPort("calcType", "The calculation type.")]
        InputPort<CalcType> calcType = new InputPort<CalcType>();
        [ScriptPort("result", "The resulting 3D vector.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        #endregion

        protected override void OnExecuted()
        {
            var valueA = inputA.GetValue();
            var valueB = inputB.GetValue();

            // A calculation type outside the two enum members matches no case. The output then
            // keeps whatever value it already held, and the node still reports done.
            switch (calcType.GetValue())
            {
                case CalcType.Multiply:
                    result.Value = valueA * valueB;
                    break;
                // The division uses float arithmetic, so a float input of 0 produces infinite or
                // NaN components rather than an exception.
                case CalcType.Divide:
                    result.Value = valueA / valueB;
                    break;
            }

            SetAsDone();
        }
    }

    /// <summary>
    /// Interpolates in a straight line between two vectors. For example, from (0,0,0) to (10,0,0)
    /// with t = 0.25 gives (2.5,0,0).
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Lerp", "Makes a linear interpolation of two 3D vectors.", UnityDocsFunction = "Vector3.Lerp")]
    internal sealed class Vec3LerpScriptAction : ScriptAction
    {
        #region Private members

        [ScriptPort("from", "The vector to interpolate from.")]
        InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("to", "The vector to interpolate to.")]
        InputPort<Vector3> inputB = new InputPort<Vector3>();
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        [Range(0, 1)]
        InputPort<float> t = new InputPort<float>();
        [ScriptPort("result", "The resulting vector.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        #endregion

        protected override void OnExecuted()
        {
            var valueA = inputA.GetValue();
            var valueB = inputB.GetValue();
            // The fraction is also clamped here, so a connected value of 1.5 becomes 1 and the
            // result is exactly the "to" vector.
            var tValue = Mathf.Clamp01(t.GetValue());

            result.Value = Vector3.Lerp(valueA, valueB, tValue);

            SetAsDone();
        }
    }

    /// <summary>
    /// Outputs either the length of the input vector or the squared length, as the type port
    /// selects.
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Magnitude", "Calculates the magnitude of a 3D vector.", UnityDocsFunction = "Vector3-magnitude")]
    internal sealed class Vec3MagnitudeScriptAction : ScriptAction
    {
        public enum MagnitudeTypes
        {
            Normal,
            Squared
        }

        #region Private members

        [ScriptPort("input", "The input 3D vector.")]
        InputPort<Vector3> input = new InputPort<Vector3>();
        [ScriptPort("type", "The magnitude type.")]
        InputPort<MagnitudeTypes> magType = new InputPort<MagnitudeTypes>();
        [ScriptPort("result", "The resulting magnitude.")]
        OutputPort<float> result = new OutputPort<float>();

        #endregion

        protected override void OnExecuted()
        {
            var valueToCalc = input.GetValue();

            // Any type other than Squared takes the square-root branch. The squared length skips
            // the root: (3,4,0) gives 25 here and 5 in the other branch.
            if (magType.GetValue() == MagnitudeTypes.Squared)
            {
                result.Value = valueToCalc.sqrMagnitude;
            }
            else
            {
                result.Value = valueToCalc.magnitude;
            }

            SetAsDone();
        }
    }

    /// <summary>
    /// Steps the current position toward the target by at most the given distance.
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Move Towards", "Moves between two 3D positions.", UnityDocsFunction = "Vector3.MoveTowards")]
    internal sealed class Vec3MoveTowardsScriptAction : ScriptAction
    {
        #region Private members

        [ScriptPort("current", "The current 3D position.")]
        InputPort<Vector3> current = new InputPort<Vector3>();
        [ScriptPort("target", "The target 3D position.")]
        InputPort<Vector3> target = new InputPort<Vector3>();
        [ScriptPort("maxDistanceDelta", "The maximum distance to move this call.")]
        [AllowOnlyPositive]
        InputPort<float> maxDistanceDelta = new InputPort<float>();

        [ScriptPort("result", "The resulting 3D position.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        #endregion

        protected override void OnExecuted()
        {
            // The ports are passed where Vector3 and float are expected, so they convert to their
            // values implicitly. The step never overshoots: current (0,0,0), target (10,0,0) and
            // delta 3 give (3,0,0), while a delta of 20 gives the target exactly.
            result.Value = Vector3.MoveTowards(current, target, maxDistanceDelta);

            SetAsDone();
        }
    }

    /// <summary>
    /// Treats the inputs as directions: it rotates from one to the other and interpolates their
    /// lengths, instead of moving along the straight line between them as the Lerp node does.
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Slerp", "Makes a spherical interpolation of two 3D vectors.", UnityDocsFunction = "Vector3.Slerp")]
    internal sealed class Vec3SlerpScriptAction : ScriptAction
    {
        #region Private members

        [ScriptPort("from", "The vector to interpolate from.")]
        InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("to", "The vector to interpolate to.")]
        InputPort<Vector3> inputB = new InputPort<Vector3>();
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        [Range(0, 1)]
        InputPort<float> t = new InputPort<float>();
        [ScriptPort("result", "The resulting vector.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        #endregion

        protected override void OnExecuted()
        {
            var valueA = inputA.GetValue();
            var valueB = inputB.GetValue();
            // The fraction is clamped to 0..1 the same way as in the Lerp node.
            var tValue = Mathf.Clamp01(t.GetValue());

            result.Value = Vector3.Slerp(valueA, valueB, tValue);

            SetAsDone();
        }
    }

    /// <summary>
    /// Eases the current position toward the target over about smoothTime seconds. It needs a
    /// persistent velocity to carry over from one execution to the next.
    /// </summary>
    [ScriptNode("Actions/Math/Vector3/Vector3 Smooth Damping", "Moves between two 3D positions smoothly.", UnityDocsFunction = "Vector3.SmoothDamp")]
    internal sealed class Vec3SmoothDampScriptAction : ScriptAction
    {
        #region Private members

        [ScriptPort("current", "The current 3D position.")]
        private InputPort<Vector3> current = new InputPort<Vector3>();
        [ScriptPort("target", "The target 3D position.")]
        private InputPort<Vector3> target = new InputPort<Vector3>();
        [ScriptPort("velocityVar", "The velocity variable.")]
        private InputPort<ScriptVariable<Vector3>> velocityVariable = new InputPort<ScriptVariable<Vector3>>();
        [ScriptPort("smoothTime", "The approximate time it takes to finish the transition.")]
        private InputPort<float> smoothTime = new InputPort<float>();

        [ScriptPort("result", "The resulting 3D position.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        #endregion

        protected override void OnExecuted()
        {
            // Without a velocity variable, every run starts from zero velocity, so the easing
            // restarts from rest each time instead of continuing.
            var variable = velocityVariable.GetValue();
            var velocity = variable != null ? variable.Value : Vector3.zero;

            result.Value = Vector3.SmoothDamp(current, target, ref velocity, smoothTime);

            // The updated velocity is written back only after SmoothDamp has changed it through
            // ref. The next execution then picks it up, and that carry-over is what makes repeated
            // runs smooth.
            if (variable != null)
            {
                variable.Value = velocity;
            }

            SetAsDone();
        }
    }
}
