/*
 * Tests the spline curve classes, their scene components, the spline follower, the jumper, the
 * ground mover, the animator driver and the script nodes that drive them. Scene tests open a Host
 * in a using block, build GameObjects whose saved fields are set through Host.Add, then step time
 * with Host.Frames and check positions, flags and the Host's log. The expected numbers take a
 * frame as 1/60 s, except where the physics test sets the step itself. Script tests build a script
 * text whose nodes are chained by "onFinished=T:<id>", bind the spline variables, and read the
 * order of log lines. The rule tests at the end call the curve classes directly, with no Host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CytaZa;
using Movement.Components;
using Movement.Splines;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    /// <summary>Movement (006, 007): the spline components, the follower, the jumper, the ground mover, the animator driver and their script nodes.</summary>
    public class MovementTests
    {
        #region Scene helpers

        /// <summary>Adds a component with its saved fields (base classes' private ones too) set before its Awake, as a scene would.</summary>
        private static T Spline<T>(SplineBase curve, Vector3 position = default) where T : SplineBehaviour
        {
            // Naming the object after the component type matters later: script logs print a spline
            // as "LinearSpline (Movement.Components.LinearSpline)".
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.position = position;
            // The curve goes into the component's "spline" field, so the component evaluates that
            // curve.
            return Host.Add<T>(go, ("spline", curve));
        }

        /// <summary>
        /// Builds a box whose top face lies at `top`. With top zero and size.y 1, the centre sits
        /// at y -0.5 and the top face at y 0.
        /// </summary>
        private static BoxCollider Ground(Vector3 top, Vector3 size)
        {
            // Layer 8 is the layer that every ground collider in these tests uses, including the
            // log and the floor.
            GameObject go = new GameObject("Ground") { layer = 8 };
            go.transform.position = top - new Vector3(0f, size.y * 0.5f, 0f);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        /// <summary>
        /// Compares vectors by the length of their difference, so the tolerance is a distance and
        /// not a per-axis bound.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected:F4}, got {actual:F4}");
        }

        private static void Near(float expected, float actual, float tolerance = 1e-3f)
        {
            Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");
        }

        /// <summary>
        /// Five points in the z = 0 plane that rise, run level and fall. They serve as the open
        /// Catmull-Rom and camera spline points.
        /// </summary>
        private static readonly Vector3[] Wave = { new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(3, 1, 0), new Vector3(4, 0, 0), new Vector3(5, -1, 0) };
        /// <summary>
        /// Four points in the z = 0 plane. As a closed loop, the curve passes through point i at
        /// time i/4.
        /// </summary>
        private static readonly Vector3[] Loop = { new Vector3(0, 0, 0), new Vector3(2, -1, 0), new Vector3(4, 0, 0), new Vector3(2, 2, 0) };

        private static SplineBehaviour[] SixSplines()
        {
            // Gives the five Wave points yaws of 0, 20, 40, 60 and 80 degrees. The camera checks
            // below read 20 at time 0.25 and 40 at time 0.5.
            Quaternion[] rotations = Wave.Select((p, i) => Quaternion.Euler(0, i * 20, 0)).ToArray();
            // The order matters: index 5 is the camera spline that the first test checks for
            // rotations.
            return new SplineBehaviour[]
            {
                Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(4, 0, 0))),
                Spline<QuadraticBezierSpline>(new QuadraticBezierCurve(Vector3.zero, new Vector3(2, 2, 0), new Vector3(4, 0, 0))),
                Spline<CubicBezierSpline>(new CubicBezierCurve(Vector3.zero, new Vector3(1, 2, 0), new Vector3(3, 2, 0), new Vector3(4, 0, 0))),
                Spline<OpenCatmullRomSpline>(new OpenCatmullRom(Wave)),
                Spline<ClosedCatmullRomSpline>(new ClosedCatmullRom(Loop)),
                Spline<CameraSpline>(new CameraCatmullRom(Wave, rotations)),
            };
        }

        /// <summary>
        /// Approximates the arc length from t1 to t2 by summing n chords. With n = 2000 it serves
        /// as the reference for lengths within half a percent.
        /// </summary>
        private static float Polyline(SplineBehaviour s, float t1, float t2, int n = 2000)
        {
            float length = 0f;
            for (int i = 0; i < n; i++) length += Vector3.Distance(s.EvaluatePoint(t1 + (t2 - t1) * i / n), s.EvaluatePoint(t1 + (t2 - t1) * (i + 1) / n));
            return length;
        }

        #endregion

        #region Jobs

        [Fact]
        public void EachCurveComponentEvaluatesItsFrameDistancesClosestPointAndTimeByDistance()
        {
            using (new Host())
            {
                // All six curves lie in the z = 0 plane, which the closest-point checks below
                // depend on.
                SplineBehaviour[] splines = SixSplines();
                foreach (SplineBehaviour s in splines)
                {
                    List<Vector3> points = s.Points.ToList();
                    // Time 0 must give the first control point.
                    Near(points[0], s.EvaluatePoint(0f));
                    // Time 1 gives the last point, except on a loopable spline, where the curve
                    // closes back on its first point.
                    Near(s.IsLoopable ? points[0] : points[points.Count - 1], s.EvaluatePoint(1f));

                    float total = s.TotalDistance;
                    // TotalDistance must match the chord sum within 0.5%.
                    Near(Polyline(s, 0f, 1f), total, total * 0.005f);
                    // Distance is additive: splitting at time 0.4 must give the same total.
                    Near(total, s.DistanceBetweenTimes(0f, 0.4f) + s.DistanceBetweenTimes(0.4f, 1f), total * 0.005f);
                    // Advancing from time 0.1 by 30% of the length must land at a time whose
                    // measured distance from 0.1 is that 30%, within 1%.
                    Near(total * 0.3f, Polyline(s, 0.1f, s.AdvanceTimeByDistance(0.1f, total * 0.3f)), total * 0.01f);

                    foreach (float at in new[] { 0.1f, 0.45f, 0.8f })
                    {
                        Vector3 p = s.EvaluatePoint(at), forward = s.EvaluateForward(at);
                        // Forward must match the direction of a central difference with a 1e-3
                        // step, and the normalised velocity.
                        Near((s.EvaluatePoint(at + 1e-3f) - s.EvaluatePoint(at - 1e-3f)).normalized, forward, 0.01f);
                        Near(s.EvaluateVelocity(at).normalized, forward, 1e-4f);
                        // Up is the way the curve bends, right is square to both.
                        Vector3 bend = s.EvaluatePoint(at + 1e-2f) + s.EvaluatePoint(at - 1e-2f) - 2f * p;
                        // The second difference is near zero on a straight piece, such as the
                        // whole linear spline, where up and right have no bend to follow, so those
                        // checks are skipped there.
                        if (bend.magnitude > 1e-4f)
                        {
                            // The second difference points along the acceleration.
                            Near(bend.normalized, s.EvaluateAcceleration(at).normalized, 0.05f);
                            // Up is the part of the bend that is square to forward.
                            Near(Vector3.ProjectOnPlane(bend, forward).normalized, s.EvaluateUp(at), 0.05f);
                            // Right is forward × up, which completes a right-handed frame.
                            Near(Vector3.Cross(forward, s.EvaluateUp(at)), s.EvaluateRight(at), 1e-3f);
                        }
                        // Every curve lies in z = 0, so an offset of one unit along world +z is
                        // square to the curve at p. The closest point must come back as p, at
                        // distance 1.
                        Near(p, s.GetClosestPoint(p + Vector3.forward), 0.05f);
                        Near(1f, s.GetDistanceFromPoint(p + Vector3.forward), 0.01f);
                    }
                }

                // The camera spline turns through the rotations of its points.
                Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 40, 0), splines[5].EvaluateRotation(0.5f)), 2);
                // 20 degrees at time 0.25 shows that the second of five rotations sits at a
                // quarter of the time range. Precision 2 compares the angle to zero at two
                // decimals.
                Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 20, 0), splines[5].EvaluateRotation(0.25f)), 2);
            }
        }

        [Fact]
        public void SplineComponentsGivePointsInTheirObjectsSpaceUnlessOptimized()
        {
            using (new Host())
            {
                // Identity rotations at every point leave the transform's rotation as the only
                // source of turning.
                CameraSpline local = Spline<CameraSpline>(new CameraCatmullRom(Wave, Wave.Select(p => Quaternion.identity).ToArray()), new Vector3(10, 0, 0));
                // With "optimized" off, results are expected in world space through the object's
                // transform.
                Host.Set(local, "optimized", false);
                local.transform.rotation = Quaternion.Euler(0, 90, 0);
                local.transform.localScale = new Vector3(2, 2, 2);
                Transform t = local.transform;

                // Points are the Wave points mapped through TransformPoint, so position, rotation
                // and scale all apply.
                Assert.Equal(Wave.Select(p => t.TransformPoint(p)), local.Points);
                // Worked case: Wave[1] = (1,1,0) scales to (2,2,0). A 90° yaw maps (x,y,z) to
                // (z,y,-x), giving (0,2,-2). Adding the (10,0,0) position gives (10,2,-2).
                Near(new Vector3(10, 2, -2), local.EvaluatePoint(0.25f));
                Near(t.TransformPoint(local.Spline.Evaluate(0.6f)), local.EvaluatePoint(0.6f));
                // Velocity goes through TransformVector, so the scale of 2 lengthens it. Forward
                // goes through TransformDirection, so it stays unit length.
                Near(t.TransformVector(local.Spline.EvaluateVelocity(0.6f)), local.EvaluateVelocity(0.6f));
                Near(t.TransformDirection(local.Spline.EvaluateForward(0.6f)), local.EvaluateForward(0.6f));
                // Every point rotation is identity, so the world rotation must equal the
                // transform's own.
                Assert.Equal(0f, Quaternion.Angle(t.rotation, local.EvaluateRotation(0.6f)), 2);
                Vector3 on = local.EvaluatePoint(0.6f);
                // t.forward is local z, which is square to the curve's local plane. The offset
                // point therefore maps back to `on`.
                Near(on, local.GetClosestPoint(on + t.forward), 0.05f);
                // GetClosestT returns the curve time of the nearest point, here the 0.6 used to
                // make it.
                Near(0.6f, local.GetClosestT(on), 0.01f);
                // t.forward is unit length despite the scale of 2, so the distance is 1.
                Near(1f, local.GetDistanceFromPoint(on + t.forward), 0.05f);

                // Turning "optimized" on makes Points and evaluation ignore the transform and
                // return the curve's own coordinates.
                Host.Set(local, "optimized", true);
                Assert.Equal(Wave, local.Points);
                Near(Wave[1], local.EvaluatePoint(0.25f));
            }
        }

        [Fact]
        public void FollowerMovesAlongItsSplineAndStopsAtTheEndOrLoopsOnAClosedOne()
        {
            using (new Host())
            {
                List<SplineFollower> reached = new List<SplineFollower>();
                // FollowerReachedDestination is static, so the handler is removed in finally to
                // keep it from outliving this test.
                SplineFollower.FollowerDelegate onReach = f => reached.Add(f);
                SplineFollower.FollowerReachedDestination += onReach;
                try
                {
                    LinearSpline line = Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(10, 0, 0)));
                    // Speed here is curve time per second: 0.5 crosses the whole 10-unit line in 2
                    // s.
                    SplineFollower walker = Host.Add<SplineFollower>(new GameObject("walker"), ("spline", line), ("startEnabled", true), ("speed", 0.5f));
                    ClosedCatmullRomSpline loop = Spline<ClosedCatmullRomSpline>(new ClosedCatmullRom(Loop));
                    SplineFollower looper = Host.Add<SplineFollower>(new GameObject("looper"), ("spline", loop), ("startEnabled", true), ("speed", 0.5f));
                    // With constantSpeed, speed 6 counts in distance, which is 6/60 = 0.1 units
                    // per frame.
                    SplineFollower even = Host.Add<SplineFollower>(new GameObject("even"), ("spline", loop), ("startEnabled", true), ("speed", 6f), ("constantSpeed", true));

                    // 60 frames at 0.5 time per second reach time 0.5, the middle at x 5.
                    Host.Frames(60);
                    Near(new Vector3(5, 0, 0), walker.transform.position);
                    Assert.True(walker.IsRunning);
                    // After 121 frames the walker has passed time 1. It is held at the end, stops,
                    // and raises the event.
                    Host.Frames(61);
                    Near(new Vector3(10, 0, 0), walker.transform.position);
                    Assert.False(walker.IsRunning);
                    // Only the walker reports arrival. Both loop followers are still going.
                    Assert.Equal(new[] { walker }, reached);

                    // 150 frames in all at 0.5 per second is time 1.25, which the loop wraps to
                    // 0.25. Wrapping raises no event.
                    Host.Frames(29);
                    Assert.Equal(new[] { walker }, reached);
                    Assert.True(looper.IsRunning);
                    Near(0.25f, looper.SplineTime, 0.01f);
                    Near(loop.EvaluatePoint(0.25f), looper.transform.position, 0.01f);

                    // By distance, it keeps its pace round the loop and past the joint.
                    for (int i = 0; i < 60; i++)
                    {
                        Vector3 from = even.transform.position;
                        Host.Frames(1);
                        // Each frame moves 0.1 units within 0.003, including when the follower
                        // crosses the loop's joint.
                        Near(0.1f, (even.transform.position - from).magnitude, 0.003f);
                    }
                    Assert.True(even.IsRunning);
                }
                finally
                {
                    SplineFollower.FollowerReachedDestination -= onReach;
                }
            }
        }

        [Fact]
        public void JumperArcsToItsDestinationPausingTheOtherMoversUntilItLands()
        {
            using (new Host())
            {
                Ground(Vector3.zero, new Vector3(50, 1, 50));
                GameObject hero = new GameObject("hero");
                NavMeshAgent agent = hero.AddComponent<NavMeshAgent>();
                // Speed 0 keeps the follower running in place, so any change to IsRunning comes
                // from the jump.
                SplineFollower follower = Host.Add<SplineFollower>(hero, ("spline", Spline<LinearSpline>(new LinearCurve(Vector3.zero, Vector3.right))), ("startEnabled", true), ("speed", 0f));
                GroundMover mover = hero.AddComponent<GroundMover>();
                TransformJumper jumper = hero.AddComponent<TransformJumper>();
                List<(Vector3, Vector3)> finished = new List<(Vector3, Vector3)>();
                jumper.OnFinishedJump += (from, to) => finished.Add((from, to));
                // One frame lets the mover find the ground under the hero.
                Host.Frames(1);
                Assert.True(follower.IsRunning && mover.IsOnGround);

                // By the checks below, this arc peaks 2 units up halfway across and lasts 60
                // frames, ending at yaw 90.
                jumper.Jump(new Vector3(4, 0, 0), false, Quaternion.Euler(0, 90, 0), 2f, 1f);
                Host.Frames(30);
                // After 30 of 60 frames: halfway to x 4 and at the peak height of 2.
                Near(new Vector3(2, 2, 0), hero.transform.position, 0.01f);
                // Rotation blends with the arc: 45 of the 90 degrees at the halfway point.
                Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, hero.transform.rotation), 0);
                // During the jump the agent is stopped and its updates are off, the follower is
                // paused and the mover is inactive. No finish event has fired yet.
                Assert.True(agent.isStopped);
                Assert.False(agent.updatePosition || agent.updateRotation || agent.updateUpAxis);
                Assert.False(follower.IsRunning);
                Assert.False(mover.IsActive);
                Assert.Empty(finished);

                // The 61st frame after the jump lands it and fires the finish event once, with the
                // start and end points.
                Host.Frames(31);
                Near(new Vector3(4, 0, 0), hero.transform.position);
                Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 90, 0), hero.transform.rotation), 2);
                Near(Vector3.zero, Assert.Single(finished).Item1);
                Near(new Vector3(4, 0, 0), finished[0].Item2);
                // Landing turns the mover back on. One more frame puts it on the ground without
                // moving it.
                Assert.True(mover.IsActive);
                Host.Frames(1);
                Assert.True(mover.IsOnGround);
                Near(new Vector3(4, 0, 0), hero.transform.position);
            }
        }

        [Fact]
        public void GroundMoverFallsWithCappedSpeedBouncesLandsAndFollowsTheGround()
        {
            using (new Host())
            {
                Ground(Vector3.zero, new Vector3(20, 1, 20));
                // A log lying across the way, its top just above the ground.
                GameObject log = new GameObject("log") { layer = 8 };
                // With the capsule's default 0.5 radius, its top sits at -0.46 + 0.5 = 0.04, just
                // above the ground top at 0.
                log.transform.position = new Vector3(15, -0.46f, 0);
                CapsuleCollider capsule = log.AddComponent<CapsuleCollider>();
                // Direction 2 lays the capsule's length along the z axis, across the ball's path
                // along x.
                capsule.direction = 2;
                capsule.height = 20f;
                GameObject ball = new GameObject("ball");
                ball.transform.position = new Vector3(0, 8, 0);
                // By the checks below, maximumVelocity caps the fall at 8 units per second, and
                // bouncyness sends the ball back up after landing.
                GroundMover mover = Host.Add<GroundMover>(ball, ("bouncyness", 0.5f), ("maximumVelocity", 8f));

                // The list starts with the drop height, so each index after it is the height after
                // that many frames.
                List<float> heights = new List<float> { 8f };
                for (int i = 0; i < 240; i++)
                {
                    Host.Frames(1);
                    heights.Add(ball.transform.position.y);
                }
                // The first frame at the ground's height.
                int landing = heights.FindIndex(h => h < 1e-5f);
                Assert.True(landing > 0);
                // Until landing, every frame falls by at least 0 and at most 8/60 units, the
                // capped speed over one frame.
                for (int i = 1; i <= landing; i++) Assert.InRange(heights[i - 1] - heights[i], 0f, 8f / 60f + 1e-4f);
                // After landing the ball rises again by more than 0.3: the bounce.
                Assert.True(heights.Skip(landing).Max() > 0.3f);
                // By frame 240 the bounces have died out and the ball rests on the ground.
                Near(0f, heights.Last(), 1e-5f);
                Assert.True(mover.IsOnGround);

                // Warped onto the slightly higher ground, it keeps to that ground.
                mover.Warp(new Vector3(15, 0, 0));
                // Warp places the ball exactly, with no fall that frame.
                Near(new Vector3(15, 0, 0), ball.transform.position);
                Host.Frames(1);
                // One frame later the ball stands on the log's top at y 0.04, not on the ground
                // below it.
                Near(new Vector3(15, 0.04f, 0), ball.transform.position);
                Assert.True(mover.IsOnGround);
            }
        }

        [Fact]
        public void MovementAnimatorWalksRunsAndStopsWithTheObjectsGroundSpeed()
        {
            using (new Host())
            {
                GameObject floor = new GameObject("floor") { layer = 8 };
                // The floor's two vertices span y -1 to 0 across ±100 in x and z, on the ground
                // layer.
                floor.AddComponent<MeshCollider>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-100, -1, -100), new Vector3(100, 0, 100) } };
                GameObject hero = new GameObject("hero");
                hero.transform.position = new Vector3(20, 0, 5);
                hero.AddComponent<GroundMover>();
                hero.AddComponent<MovementAnimator>();
                // The Animator sits on a child object, and the assertions read it there.
                Animator animator = new GameObject("model").AddComponent<Animator>();
                animator.transform.SetParent(hero.transform, false);

                // Moves the hero by speed × DeltaTime each frame before stepping, so the
                // components see a ground speed of `speed` units per second.
                void Move(float speed, int frames)
                {
                    for (int i = 0; i < frames; i++)
                    {
                        hero.transform.position += new Vector3(speed * EngineHost.DeltaTime, 0, 0);
                        Host.Frames(1);
                    }
                }

                // Placed away from the origin, it starts walking, not running from a first-frame leap.
                Move(1f, 2);
                // Two frames at 1 unit per second set walking, not running.
                Assert.True(animator.GetBool("IsWalking"));
                Assert.False(animator.GetBool("IsRunning"));
                Move(1f, 8);
                Move(0.5f, 5);
                // At a walking pace of 0.5, the playback speed follows that pace.
                Near(0.5f, animator.speed);
                Move(4.5f, 30);
                // 30 frames at 4.5 are not yet enough to switch to running. It takes hold within
                // 10 more frames.
                Assert.False(animator.GetBool("IsRunning"));
                Move(4.5f, 10);
                Assert.True(animator.GetBool("IsRunning"));
                Assert.False(animator.GetBool("IsWalking"));
                // While running at 4.5, the playback speed is 1.5.
                Near(1.5f, animator.speed);
                Move(0f, 1);
                // One still frame clears both flags and resets the playback speed to 1.
                Assert.False(animator.GetBool("IsRunning") || animator.GetBool("IsWalking"));
                Near(1f, animator.speed);
            }
        }

        #endregion

        #region Script nodes

        /// <summary>
        /// Builds one node block: "{", a type line, an id line, each value on its own line, then
        /// "}". With no values, Node(2, "X") gives "{\ntype=X\nid=2\n}\n". The check on
        /// values.Length avoids an empty line.
        /// </summary>
        private static string Node(int id, string type, params string[] values)
        {
            return "{\ntype=" + type + "\nid=" + id + "\n" + string.Join("\n", values) + (values.Length > 0 ? "\n" : "") + "}\n";
        }

        private static string Log(int id, string text, string arg, int next = 0)
        {
            // Logs the message with `arg` formatted into it. A `next` of 0 leaves "onFinished=T:"
            // empty, which ends the chain.
            return Node(id, "CytaZa.PrintLogArgScriptAction", "message=\"" + text + "\"", "arg=" + arg, "onFinished=T:" + (next > 0 ? next.ToString() : ""));
        }

        /// <summary>
        /// Prefix for the movement node type names.
        /// </summary>
        private const string Nodes = "Movement.ScriptingNodes.";

        private static string ScriptText(string nodes)
        {
            // Declares the actor "Hero" with public SplineBehaviour variables path and look, both
            // null by default. Stage 0 begins with entry node 1, whose onEvent leads to node 2, so
            // each caller's chain must start at id 2.
            return "<actor name=\"Hero\">\n<library>\n<variable name=\"path\" type=Movement.Components.SplineBehaviour public=1>null</variable>\n" +
                "<variable name=\"look\" type=Movement.Components.SplineBehaviour public=1>null</variable>\n</library>\n<stage index=0 name=\"Main\">\n" +
                Node(1, "CytaZa.StageEntrypointScriptEvent", "onEvent=T:2") + nodes + "</stage>";
        }

        private static ScriptComponent RunWith(string nodes, SplineBehaviour path, SplineBehaviour look = null)
        {
            // Binds the test's spline components to the script's path and look variables, which
            // nodes reach as "@path" and "@look".
            ScriptComponent.SerializedProperty[] props = { new ScriptComponent.SerializedProperty("path", path), new ScriptComponent.SerializedProperty("look", look) };
            return Host.AddHolder<ScriptComponent>(new GameObject("holder"), Host.Asset(ScriptText(nodes)), ("serializedProps", props));
        }

        private static GameObject Hero()
        {
            GameObject hero = new GameObject("Hero");
            // The actor name must match "actor:Hero" in the nodes.
            Host.Add<ScriptActorLink>(hero, ("actorName", "Hero"));
            return hero;
        }

        [Fact]
        public void ActorNodesMoveTheActorAlongASplineJumpAndWarpIt()
        {
            using (Host host = new Host())
            {
                Ground(Vector3.zero, new Vector3(50, 1, 50));
                GameObject hero = Hero();
                GroundMover mover = hero.AddComponent<GroundMover>();
                NavMeshAgent agent = hero.AddComponent<NavMeshAgent>();
                // A 6-unit line along z.
                LinearSpline path = Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(0, 0, 6)));
                RunWith(
                    Node(2, Nodes + "ActorMoveSpline", "actor=actor:Hero", "spline=@path", "speed=0.25", "startTime=0.5", "onFinished=T:3") +
                    Log(3, "arrived", "null", 4) +
                    Node(4, Nodes + "ActorJumpScriptAction", "actor=actor:Hero", "destination=(4, 0, 6)", "jumpHeight=1", "jumpTime=0.5", "onFinished=T:5") +
                    Log(5, "landed", "null", 6) +
                    Node(6, Nodes + "ActorWarpScriptAction", "actor=actor:Hero", "warpPos=(-3, 0, 2)", "onFinished=T:7") +
                    Node(7, Nodes + "GetActorFollower", "actor=actor:Hero", "onFinished=T:8") +
                    Log(8, "follower {0}", "7_follower", 9) +
                    Node(9, Nodes + "GetActorGroundMover", "actor=actor:Hero", "onFinished=T:10") +
                    Log(10, "mover {0}", "9_mover"), path);

                Host.Frames(1);
                // The hero had no follower added by the test. After the move node runs, it has one
                // on the path.
                SplineFollower follower = hero.GetComponent<SplineFollower>();
                Assert.True(follower.IsRunning);
                Assert.Same(path, follower.Spline);
                Host.Frames(60);
                // From start time 0.5 at 0.25 per second, about one second later the time is 0.75,
                // which is 6 × 0.75 = 4.5 along z.
                Near(new Vector3(0, 0, 4.5f), hero.transform.position, 0.01f);
                // The move node holds the chain until arrival, so nothing is logged yet.
                Assert.Empty(host.Log);
                // At time 1 the hero reaches z 6 and the chain logs "arrived".
                Host.Frames(62);
                Assert.Equal(new[] { "arrived" }, host.Log);
                Near(new Vector3(0, 0, 6), hero.transform.position);

                Host.Frames(15);
                // Jump height 1 over 0.5 s: after 15 frames it is halfway from (0,0,6) to (4,0,6)
                // and at the peak, so (2,1,6).
                Near(new Vector3(2, 1, 6), hero.transform.position, 0.15f);
                Assert.False(mover.IsActive);
                Assert.True(agent.isStopped);
                Host.Frames(16);
                // On landing, the warp, getter and log nodes all run in the same frame. The
                // outputs print as the object's name with the component type.
                Assert.Equal(new[] { "arrived", "landed", "follower Hero (Movement.Components.SplineFollower)", "mover Hero (Movement.Components.GroundMover)" }, host.Log);
                Assert.True(mover.IsActive);
                Near(new Vector3(-3, 0, 2), hero.transform.position);
                Host.Frames(1);
                // The ground top is at 0, so the mover keeps the warped hero where it is.
                Near(new Vector3(-3, 0, 2), hero.transform.position);
            }
        }

        [Fact]
        public void FollowerNodesSetAndGetItsSettingsMoveItStopItAndStartItUntilItArrives()
        {
            using (Host host = new Host())
            {
                GameObject hero = Hero();
                LinearSpline path = Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(8, 0, 0)));
                LinearSpline look = Spline<LinearSpline>(new LinearCurve(new Vector3(0, 5, 0), new Vector3(8, 5, 0)));
                // A node's output is referenced as "<node id>_<output name>", here the follower
                // that node 2 returns.
                string f = "follower=2_follower";
                RunWith(
                    Node(2, Nodes + "GetActorFollower", "actor=actor:Hero", "onFinished=T:3") +
                    Node(3, Nodes + "SetFollowerSpeed", f, "speed=0.25", "onFinished=T:4") +
                    Node(4, Nodes + "SetFollowerConstantSpeed", f, "constantSpeed=true", "onFinished=T:5") +
                    Node(5, Nodes + "SetFollowerAcceleration", f, "acceleration=3", "onFinished=T:6") +
                    Node(6, Nodes + "SetFollowerRotTime", f, "rotTime=0.2", "onFinished=T:7") +
                    Node(7, Nodes + "SetFollowerRotMode", f, "rotMode=LookAt", "onFinished=T:8") +
                    Node(8, Nodes + "SetFollowerLookAtSpline", f, "lookAt=@look", "onFinished=T:9") +
                    Node(9, Nodes + "FollowerMoveSpline", f, "spline=@path", "lookAt=@look", "speed=4", "startTime=0.25", "onFinished=T:10") +
                    Node(10, Nodes + "GetFollowerSpeed", f, "onFinished=T:11") + Log(11, "speed {0}", "10_speed", 12) +
                    Node(12, Nodes + "GetFollowerConstantSpeed", f, "onFinished=T:13") + Log(13, "constant {0}", "12_constantSpeed", 14) +
                    Node(14, Nodes + "GetFollowerAcceleration", f, "onFinished=T:15") + Log(15, "acceleration {0}", "14_acceleration", 16) +
                    Node(16, Nodes + "GetFollowerRotTime", f, "onFinished=T:17") + Log(17, "rotTime {0}", "16_rotTime", 18) +
                    Node(18, Nodes + "GetFollowerLookAtSpline", f, "onFinished=T:19") + Log(19, "look {0}", "18_lookAt", 20) +
                    Node(20, Nodes + "GetFollowerSpline", f, "onFinished=T:21") + Log(21, "spline {0}", "20_spline", 22) +
                    Node(22, Nodes + "GetFollowerTime", f, "onFinished=T:23") + Log(23, "time {0}", "22_time", 24) +
                    Node(24, Nodes + "GetFollowerRunning", f, "onFinished=T:25") + Log(25, "running {0}", "24_isRunning", 26) +
                    Node(26, Nodes + "FollowerStartMoving", f, "onFinished=T:27") +
                    Node(27, Nodes + "FollowerStopMoving", f, "onFinished=T:28") +
                    Node(28, Nodes + "GetFollowerRunning", f, "onFinished=T:29") + Log(29, "running {0}", "28_isRunning", 30) +
                    Node(30, Nodes + "SetFollowerSpeed", f, "speed=-4", "onFinished=T:31") +
                    Node(31, Nodes + "FollowerStartMoving", f, "blockUntilReach=true", "onFinished=T:32") +
                    Node(32, Nodes + "GetFollowerTime", f, "onFinished=T:33") + Log(33, "reached {0}", "32_time"), path, look);

                // Move Spline runs from its start time at its speed, constant by distance, looking at the other spline.
                Host.Frames(1);
                // The set nodes have applied the LookAt mode and the look spline.
                SplineFollower follower = hero.GetComponent<SplineFollower>();
                Assert.Equal(SplineFollower.RotationModes.LookAt, follower.RotationMode);
                Assert.Same(look, follower.LookAtSpline);
                Host.Frames(60);
                Assert.Empty(host.Log);
                // The move node starts at time 0.25 (x 2) at a constant 4 units per second. 61
                // frames later the hero is at about x 6.
                Near(new Vector3(6, 0, 0), hero.transform.position);
                Host.Frames(31);
                Near(new Vector3(8, 0, 0), hero.transform.position);
                // The look spline runs 5 units straight above the path, so the hero faces up.
                Near(Vector3.up, hero.transform.forward);
                Host.Frames(1);
                // The getters show the move node's speed of 4 replacing the earlier 0.25, and time
                // 1 at the end. Running reads False both at arrival and after a start followed
                // straight away by a stop.
                Assert.Equal(new[] { "speed 4", "constant True", "acceleration 3", "rotTime 0.2",
                    "look LinearSpline (Movement.Components.LinearSpline)", "spline LinearSpline (Movement.Components.LinearSpline)",
                    "time 1", "running False", "running False" }, host.Log);

                // Started back at speed -4 and waited for: the node finishes when the follower arrives at the start.
                Host.Frames(60);
                // With blockUntilReach the chain waits: after 60 frames at -4 units per second the
                // hero has gone from x 8 back to about 4, and nothing new is logged.
                Assert.Equal(9, host.Log.Count);
                Near(new Vector3(4, 0, 0), hero.transform.position, 0.1f);
                Host.Frames(62);
                // 8 units at 4 per second takes 2 s. At the start, the chain resumes and logs time
                // 0.
                Assert.Equal("reached 0", host.Log.Last());
                Near(Vector3.zero, hero.transform.position);
            }
        }

        [Fact]
        public void FollowerReachingItsEndSendsOnFollowerReachToTheActorsScript()
        {
            using (Host host = new Host())
            {
                LinearSpline path = Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(2, 0, 0)));
                // Node 2 has no onFinished, so it only logs "started". Node 3 waits for the
                // actor's "OnFollowerReach" event and passes its raw argument to node 4.
                RunWith(
                    Node(2, "CytaZa.PrintLogScriptAction", "message=\"started\"") +
                    Node(3, "CytaZa.ActorEventScriptEvent", "event=1", "actor=actor:Hero", "eventName=\"OnFollowerReach\"", "onEvent=T:4") +
                    Log(4, "reach {0}", "3_argumentRaw"), path);
                // The actor is created after the script, and its event still reaches the script.
                GameObject hero = Hero();
                // Speed 2 time per second crosses the 2-unit line in 0.5 s, which is 30 frames.
                Host.Add<SplineFollower>(hero, ("spline", path), ("startEnabled", true), ("speed", 2f));

                Host.Frames(20);
                Assert.Equal(new[] { "started" }, host.Log);
                Host.Frames(15);
                // The event's argument prints as the spline component.
                Assert.Equal(new[] { "started", "reach LinearSpline (Movement.Components.LinearSpline)" }, host.Log);
                Assert.NotEqual(-1, ScriptActorEvents.GetIndex("OnFollowerReach"));
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void CurvesGoThroughTheirPointsAndKnowTheirLengthOnceBuiltFromPoints()
        {
            LinearCurve line = new LinearCurve(new Vector3(1, 0, 0), new Vector3(1, 0, 4));
            Assert.Equal(4f, line.TotalDistance);
            // Length 4, so 1 unit is 0.25 of time: 0.25 + 0.25 = 0.5.
            Assert.Equal(0.5f, line.AdvanceTimeByDistance(0.25f, 1f));
            Near(new Vector3(1, 0, 3), line.Evaluate(0.75f));
            // The closest point drops the offset off the line: (3,1,0.5) maps to (1,0,0.5).
            Near(new Vector3(1, 0, 0.5f), line.GetClosestPoint(new Vector3(3, 1, 0.5f)));

            QuadraticBezierCurve quad = new QuadraticBezierCurve(Vector3.zero, new Vector3(0, 2, 2), new Vector3(0, 0, 4));
            // At 0.5 a quadratic Bezier is 0.25·P0 + 0.5·P1 + 0.25·P2 = (0,1,1) + (0,0,1) =
            // (0,1,2).
            Near(new Vector3(0, 1, 2), quad.Evaluate(0.5f));
            // Velocity 2(1−t)(P1−P0) + 2t(P2−P1) at 0.5 reduces to P2 − P0 = (0,0,4).
            Near(new Vector3(0, 0, 4), quad.EvaluateVelocity(0.5f));
            // Acceleration is the constant 2(P0 − 2P1 + P2) = (0,−8,0), whatever the time.
            Near(new Vector3(0, -8, 0), quad.EvaluateAcceleration(0.2f));
            // The arch is longer than its 4-unit chord.
            Assert.True(quad.TotalDistance > 4.5f);
            Near(quad.TotalDistance * 0.5f, quad.DistanceBetweenTimes(0f, quad.AdvanceTimeByDistance(0f, quad.TotalDistance * 0.5f)), 0.01f);

            CubicBezierCurve cubic = new CubicBezierCurve(Vector3.zero, new Vector3(0, 2, 1), new Vector3(0, 2, 3), new Vector3(0, 0, 4));
            // At 0.5 a cubic Bezier is (P0 + 3P1 + 3P2 + P3)/8 = (0,12,16)/8 = (0,1.5,2).
            Near(new Vector3(0, 1.5f, 2), cubic.Evaluate(0.5f));
            // Start velocity is 3(P1 − P0) = (0,6,3).
            Near(new Vector3(0, 6, 3), cubic.EvaluateVelocity(0f));
            Near(new CubicBezierCurve().TotalDistance, cubic.TotalDistance);

            OpenCatmullRom open = new OpenCatmullRom(Wave);
            // GetTime(i) gives the time at which the open curve passes point i.
            for (int i = 0; i < Wave.Length; i++) Near(Wave[i], open.Evaluate(open.GetTime(i)));
            // The last span from (4,0,0) to (5,−1,0) is nearly straight, so the length of all five
            // points is close to that of the first four plus a √2 chord.
            Near(new OpenCatmullRom(Wave.Take(4).ToArray()).TotalDistance + Vector3.Distance(Wave[3], Wave[4]), open.TotalDistance, 0.2f);
            // On an open curve, advancing is clamped to the range from 0 to 1.
            Assert.Equal(1f, open.AdvanceTimeByDistance(0.5f, 100f));
            Assert.Equal(0f, open.AdvanceTimeByDistance(0.5f, -100f));
            // Going 1.5 units forward and then 1.5 back returns to the starting time.
            Near(0.5f, open.AdvanceTimeByDistance(open.AdvanceTimeByDistance(0.5f, 1.5f), -1.5f), 0.005f);
        }

        [Fact]
        public void ClosedCatmullRomWrapsTimeEvaluationAndDistanceAroundTheLoop()
        {
            ClosedCatmullRom loop = new ClosedCatmullRom(Loop);
            // Four points at times 0, 0.25, 0.5 and 0.75. Time 1 closes back on the first.
            for (int i = 0; i < Loop.Length; i++) Near(Loop[i], loop.Evaluate(i / 4f));
            Near(Loop[0], loop.Evaluate(1f));
            Near(loop.Evaluate(0.3f), loop.Evaluate(1.3f));
            Near(loop.Evaluate(0.7f), loop.Evaluate(-0.3f));
            // Times wrap by whole turns: −0.3 + 1 = 0.7.
            Near(0.7f, loop.WrapTime(-0.3f));

            float total = loop.TotalDistance;
            float lastQuarter = loop.DistanceBetweenTimes(0.75f, 1f);
            // A span before 0 measures the same as the matching span before 1.
            Near(lastQuarter, loop.DistanceBetweenTimes(-0.25f, 0f));
            // From 0.75 to 0.25 the distance goes forward across the joint: the last quarter plus
            // the first.
            Near(lastQuarter + loop.DistanceBetweenTimes(0f, 0.25f), loop.DistanceBetweenTimes(0.75f, 0.25f));
            Near(loop.DistanceBetweenTimes(0.5f, 0.75f), loop.DistanceBetweenTimes(-0.5f, -0.25f));
            Near(total, loop.DistanceBetweenTimes(0f, 1f));

            // Advancing past the end carries on from the start, and backwards past the start from the end.
            float t = loop.AdvanceTimeByDistance(0.9f, total * 0.3f);
            Near(total * 0.3f, loop.DistanceBetweenTimes(0.9f, loop.WrapTime(t)), 0.01f);
            // The wrapped time lands between 0.1 and 0.3.
            Assert.InRange(loop.WrapTime(t), 0.1f, 0.3f);
            float back = loop.AdvanceTimeByDistance(0.1f, -total * 0.3f);
            // Going back 30% from 0.1 crosses the joint the other way, and is measured forward
            // from the wrapped time to 0.1.
            Near(total * 0.3f, loop.DistanceBetweenTimes(loop.WrapTime(back), 0.1f), 0.01f);
        }

        [Fact]
        public void FollowerConstantSpeedAndAccelerationShapeItsPaceAndStopEasesOut()
        {
            using (new Host())
            {
                // The control points bunch near the start, so equal steps of time cover very
                // unequal distances.
                CubicBezierSpline curve = Spline<CubicBezierSpline>(new CubicBezierCurve(Vector3.zero, new Vector3(0, 0, 0.2f), new Vector3(0, 0, 1f), new Vector3(0, 0, 10)));
                SplineFollower even = Host.Add<SplineFollower>(new GameObject("even"), ("spline", curve), ("startEnabled", true), ("speed", 3f), ("constantSpeed", true));
                SplineFollower uneven = Host.Add<SplineFollower>(new GameObject("uneven"), ("spline", curve), ("startEnabled", true), ("speed", 0.3f));
                LinearSpline line = Spline<LinearSpline>(new LinearCurve(Vector3.zero, new Vector3(0, 0, 1)));
                // The 1-unit line, top speed 0.5 and acceleration 1 per second squared make the
                // ramp last 0.5 s (30 frames).
                SplineFollower easing = Host.Add<SplineFollower>(new GameObject("easing"), ("spline", line), ("startEnabled", true), ("speed", 0.5f), ("useAcceleration", true), ("acceleration", 1f));

                List<float> evenSteps = new List<float>(), unevenSteps = new List<float>(), easingSteps = new List<float>();
                for (int i = 0; i < 100; i++)
                {
                    float e = even.transform.position.z, u = uneven.transform.position.z, a = easing.transform.position.z;
                    Host.Frames(1);
                    evenSteps.Add(even.transform.position.z - e);
                    unevenSteps.Add(uneven.transform.position.z - u);
                    easingSteps.Add(easing.transform.position.z - a);
                }
                // Apart from the first frame, constant speed 3 gives steps of 3/60 units.
                foreach (float step in evenSteps.Skip(1)) Near(3f / 60f, step, 0.002f);
                // By time, steps differ by more than a factor of two along the bunched curve.
                Assert.True(unevenSteps.Max() > 2f * unevenSteps.Skip(1).Min());
                // Speeding up by 1/s each second, then slowing near the end.
                Near(0.5f * 1f * 0.5f * 0.5f, easing.SplineTime - easingSteps.Skip(30).Sum(), 0.01f);
                // Steps grow during the ramp and shrink again near the line's end.
                Assert.True(easingSteps[10] < easingSteps[25]);
                Assert.True(easingSteps.Skip(60).Max() > easingSteps.Last());

                // Stopped while accelerated, it slows down rather than halting.
                easing.SplineTime = 0f;
                // After 60 frames from time 0 the follower is at full speed.
                Host.Frames(60);
                easing.StopMoving();
                float at = easing.SplineTime;
                Host.Frames(10);
                // After the stop it keeps moving for 10 more frames.
                Assert.True(easing.SplineTime > at);
                Host.Frames(60);
                at = easing.SplineTime;
                Host.Frames(5);
                // Within another 60 frames it has come to rest: five more frames leave the time
                // unchanged.
                Assert.Equal(at, easing.SplineTime);
            }
        }

        [Fact]
        public void FollowerRotationModesFaceAlongTheSplineItsUpALookAtSplineOrTheCameraRotations()
        {
            using (new Host())
            {
                // A bend to the left on flat ground: along +x at its middle, bending towards -z.
                QuadraticBezierSpline bend = Spline<QuadraticBezierSpline>(new QuadraticBezierCurve(Vector3.zero, new Vector3(2, 0, 2), new Vector3(4, 0, 0)));
                // The look spline runs 5 units above, parallel to x.
                LinearSpline above = Spline<LinearSpline>(new LinearCurve(new Vector3(0, 5, 0), new Vector3(4, 5, 0)));
                Quaternion yaw = Quaternion.Euler(0, 90, 0);
                // Every camera point has the same 90° yaw, so the expected rotation is known at
                // any time.
                CameraSpline camera = Spline<CameraSpline>(new CameraCatmullRom(Wave, Wave.Select(p => yaw).ToArray()));
                // Each follower has speed 0 and is set to time 0.5, so it stays at the bend's
                // middle. rotationTime 0.1 sets how quickly it turns.
                SplineFollower Follower(SplineFollower.RotationModes mode, SplineBehaviour spline)
                {
                    SplineFollower f = Host.Add<SplineFollower>(new GameObject(mode.ToString()), ("spline", spline), ("lookAtSpline", above), ("rotationMode", mode),
                        ("rotationTime", 0.1f), ("startEnabled", true), ("speed", 0f));
                    f.SplineTime = 0.5f;
                    return f;
                }
                SplineFollower none = Follower(SplineFollower.RotationModes.None, bend);
                SplineFollower forward = Follower(SplineFollower.RotationModes.Forward, bend);
                SplineFollower forwardUp = Follower(SplineFollower.RotationModes.ForwardUp, bend);
                SplineFollower lookAt = Follower(SplineFollower.RotationModes.LookAt, bend);
                SplineFollower cam = Follower(SplineFollower.RotationModes.Camera, camera);

                Host.Frames(1);
                // The bend's midpoint is 0.25·0 + 0.5·(2,0,2) + 0.25·(4,0,0) = (2,0,1), and the
                // look spline's midpoint is (2,5,0). LookAt faces from the one to the other after
                // a single frame.
                Near((new Vector3(2, 5, 0) - bend.EvaluatePoint(0.5f)).normalized, lookAt.transform.forward);
                // 120 frames give the 0.1 s turns time to settle.
                Host.Frames(120);
                Assert.Equal(Quaternion.identity, none.transform.rotation);
                // Velocity at 0.5 is P2 − P0 = (4,0,0), so Forward faces +x while keeping world
                // up.
                Near(Vector3.right, forward.transform.forward, 0.01f);
                Near(Vector3.up, forward.transform.up, 0.01f);
                Near(Vector3.right, forwardUp.transform.forward, 0.01f);
                // Acceleration 2(P0 − 2P1 + P2) = (0,0,−8) points to −z, so the curve's up is
                // back.
                Near(Vector3.back, bend.EvaluateUp(0.5f));
                // ForwardUp takes the curve's up instead of the world's.
                Near(Vector3.back, forwardUp.transform.up, 0.01f);
                // Camera mode uses the spline's own rotation, yaw 90.
                Assert.Equal(0f, Quaternion.Angle(yaw, cam.transform.rotation), 0);
            }
        }

        [Fact]
        public void GroundMoverInPhysicsModePullsItsRigidbodyAlongTheRayDirection()
        {
            using (new Host())
            {
                // Each frame is set to one physics step, so ten frames are ten fixed steps.
                EngineHost.DeltaTime = Time.fixedDeltaTime;
                Ground(Vector3.zero, new Vector3(10, 1, 10));
                GameObject body = new GameObject("body");
                body.transform.position = new Vector3(0, 2, 0);
                Rigidbody rigidbody = body.AddComponent<Rigidbody>();
                body.AddComponent<SphereCollider>().radius = 0.5f;
                // In physics mode the mover works through the Rigidbody.
                GroundMover mover = Host.Add<GroundMover>(body, ("usePhysics", true));

                Host.Frames(10);
                Assert.False(mover.IsOnGround);
                // Ten steps without ground build a downward velocity of gravity × step × 10, while
                // the expected transform position stays at the start.
                Near(Vector3.down * Physics.gravity.magnitude * Time.fixedDeltaTime * 10f, rigidbody.velocity, 1e-3f);
                Near(new Vector3(0, 2, 0), body.transform.position);
                // The offset is the sphere's 0.5 radius straight down along the ray.
                Near(new Vector3(0, -0.5f, 0), mover.PhysicsOffset);

                // At height 0.5 the sphere's bottom touches the ground top at 0.
                mover.Warp(new Vector3(0, 0.5f, 0));
                Near(new Vector3(0, 0.5f, 0), rigidbody.position);
                Vector3 velocity = rigidbody.velocity;
                Host.Frames(5);
                Assert.True(mover.IsOnGround);
                // Once on the ground, the mover leaves the Rigidbody's velocity as it was.
                Assert.Equal(velocity, rigidbody.velocity);
            }
        }

        #endregion
    }
}
