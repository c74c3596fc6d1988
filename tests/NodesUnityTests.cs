/*
 * Tests the Unity-facing script nodes by writing each script as text, running it in a
 * ScriptComponent under a Host that steps frames, and then checking the library variables and
 * scene objects the nodes changed. Each test builds its objects in code, then calls Body with Flow
 * or N to produce the script text. Body declares actors and public variables, and Flow chains node
 * blocks by id so that each one triggers the next unless it names a trigger itself. Run attaches
 * the holder, hands it the objects, steps frames, fails on an error line in the host log and
 * stores the script in s_Script, which V reads afterwards. Some tests step more frames after Run
 * to follow timed nodes, and a few put global settings back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CytaZa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The node library (003_Nodes), categories 12 to 28: the Unity nodes, each category through its nodes in a script run
    /// by a ScriptComponent, on objects made in code as a scene holds them and given to the script through actors or public variables.</summary>
    public class NodesUnityTests
    {
        #region Script building

        /// <summary>The script of the last holder made by Run.</summary>
        private static Script s_Script;

        /// <summary>A node block: its class (in CytaZa unless a namespace is given; "ScriptAction" may be left off), its id and its lines.</summary>
        private static string N(int id, string type, params string[] lines)
        {
            // A bare class name gets the CytaZa prefix, and it gets the ScriptAction suffix only
            // when the assembly of ScriptComponent holds no type under the bare name. So
            // "PrintLog" becomes CytaZa.PrintLogScriptAction unless CytaZa.PrintLog exists there.
            // A name with a dot, such as CytaZa.Audio.AudioSourceSetClip, is used as written.
            if (!type.Contains('.')) type = "CytaZa." + type + (typeof(ScriptComponent).Assembly.GetType("CytaZa." + type) == null ? "ScriptAction" : "");
            // The block is a brace pair holding a type line, an id line and the given lines in the
            // order given. Callers therefore decide which of two same-named lines comes first, and
            // the last test depends on that.
            return "{\ntype=" + type + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        /// <summary>Nodes with ids from 2 up, each "Class;key=value;...". A node that names no trigger goes on to the next one; "T:+" names the next one.</summary>
        private static string Flow(params string[] nodes)
        {
            // Numbering starts at 2 because Body's entrypoint, node 1, triggers node 2.
            return Flow(2, null, nodes);
        }

        /// <summary>Nodes with ids from first up, each also given the shared line first (an input most of them take; a node's own line overrides it).</summary>
        private static string Flow(int first, string shared, params string[] nodes)
        {
            string text = "";
            for (int i = 0; i < nodes.Length; i++)
            {
                // Everything after the class name becomes a line, and "T:+" is rewritten to the id
                // after this node's. In Flow(2, ...) the third node (id 4) turns onTrue=T:+ into
                // onTrue=T:5.
                List<string> lines = nodes[i].Split(';').Skip(1).Select(l => l.Replace("T:+", "T:" + (first + i + 1))).ToList();
                // A link to the next node is added only when the node is not the last one and
                // names no trigger of its own (no "=T:" in its text). An empty "onFinished=T:"
                // therefore ends a path where it stands, as the "moved" print does in the
                // transform test. A last node that must go on, like node 8 of the animation test,
                // has to name its trigger itself.
                if (i < nodes.Length - 1 && !nodes[i].Contains("=T:")) lines.Add("onFinished=T:" + (first + i + 1));
                if (shared != null) lines.Insert(0, shared);
                text += N(first + i, nodes[i].Split(';')[0], lines.ToArray());
            }
            return text;
        }

        /// <summary>
        /// Node 99, the target that tests give to branches they do not expect. It logs "wrong
        /// path", so a test that checks the whole log fails when a branch goes there. It is
        /// appended after a Flow so that its id stays clear of the chain.
        /// </summary>
        private static readonly string Wrong = N(99, "PrintLog", "message=\"wrong path\"");

        /// <summary>
        /// These are the short type names Body accepts, mapped to the full .NET names the script
        /// text uses. Any other name without a dot is taken from UnityEngine.
        /// </summary>
        private static readonly Dictionary<string, string> s_Aliases = new Dictionary<string, string> {
            { "int", "System.Int32" }, { "float", "System.Single" }, { "bool", "System.Boolean" }, { "string", "System.String" }, { "byte[]", "System.Byte[]" } };

        /// <summary>A script from its declarations ("@actor", "name:Type" or "name:Type=value" public library variables, Type int, float, bool,
        /// string or in UnityEngine) and a stage whose entrypoint (id 1) triggers node 2.</summary>
        private static string Body(string declarations, params string[] nodes)
        {
            string actors = "", vars = "";
            // Declarations are split on spaces, so a value may hold commas but no spaces, as in
            // "still:Vector3=(1,1,1)".
            foreach (string d in declarations.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // An @name declaration becomes an actor line and declares no variable.
                if (d[0] == '@') { actors += "<actor name=\"" + d.Substring(1) + "\">\n"; continue; }
                string[] nameType = d.Split('=')[0].Split(':');
                string type = s_Aliases.ContainsKey(nameType[1]) ? s_Aliases[nameType[1]] : nameType[1].Contains('.') ? nameType[1] : "UnityEngine." + nameType[1];
                // Only the text before the first '=' names and types the variable; the rest is its
                // value, or null when there is none. For "outside:bool=true" this writes a public
                // System.Boolean named outside holding true. Several tests start a variable at the
                // opposite of what they expect, such as true for a flag read false or -1 for a
                // count read 0, so that a read that never happened cannot pass.
                vars += "<variable name=\"" + nameType[0] + "\" type=" + type + " public=1>" + (d.Contains('=') ? d.Substring(d.IndexOf('=') + 1) : "null") + "</variable>\n";
            }
            // Actors come first, then the library, then the stage. Node 1 is the entrypoint, so
            // every flow has to start at node 2, and the given blocks follow it in order.
            return actors + "<library>\n" + vars + "</library>\n<stage index=0 name=\"Main\">\n" + N(1, "StageEntrypointScriptEvent", "onEvent=T:2") + string.Concat(nodes) + "</stage>";
        }

        /// <summary>Puts a ScriptComponent on a new holder with objects given to its public variables (as the inspector does), runs frames
        /// and checks that the script logged no error and read every value.</summary>
        private static ScriptComponent Run(Host host, string body, int frames, params (string name, UnityEngine.Object value)[] objects)
        {
            // Each pair becomes a serialized property named after a public variable, the way the
            // inspector stores an assigned object.
            var props = objects.Select(o => new ScriptComponent.SerializedProperty(o.name, o.value)).ToArray();
            // The holder gets the script asset, and its serializedProps field is set to the
            // properties built above.
            ScriptComponent sc = Host.AddHolder<ScriptComponent>(new GameObject("holder"), Host.Asset(body), ("serializedProps", props));
            s_Script = sc.Script;
            Host.Frames(frames);
            // A log line that begins with Error or Exception, or contains "Unable to", fails the
            // test. The debug test's script logs an Error line on purpose, so it runs through
            // Host.Run instead of Run.
            Assert.DoesNotContain(host.Log, l => l.StartsWith("Error") || l.StartsWith("Exception") || l.Contains("Unable to"));
            return sc;
        }

        /// <summary>A GameObject linked to the scripts as the actor of that name.</summary>
        private static GameObject Actor(string name)
        {
            GameObject go = new GameObject(name);
            // Unity runs a component's Awake and OnEnable only once its object is active. Adding
            // the link while the object is off, and setting actorName before switching it back on,
            // lets the link start up with its name already in place.
            go.SetActive(false);
            Host.Set(go.AddComponent<ScriptActorLink>(), "actorName", name);
            go.SetActive(true);
            return go;
        }

        /// <summary>A variable of the last script run.</summary>
        private static object V(string name)
        {
            // Reads through s_Script, so it sees the script of the latest Run, or of a test that
            // set s_Script itself.
            return s_Script.FindVariable(name).GetValue();
        }

        /// <summary>
        /// Passes when actual lies within tolerance, as Euclidean distance, of expected. actual may
        /// be a boxed Vector2 or Vector3. A Vector2, passed either as actual or as expected through
        /// the implicit conversion, is compared with z 0, so Near(new Vector2(10, 15), ...) checks
        /// (10, 15, 0).
        /// </summary>
        private static void Near(Vector3 expected, object actual, float tolerance = 1e-4f)
        {
            Vector3 v = actual is Vector2 ? (Vector3)(Vector2)actual : (Vector3)actual;
            Assert.True(Vector3.Distance(expected, v) < tolerance, "expected " + expected + ", got " + v);
        }

        #endregion

        [Fact]
        public void TransformNodesMoveFindAndReparentAndTheTweensRunOverFrames()
        {
            using Host host = new Host();
            // The cube actor has tip as its child and deep as its grandchild, so the find at node
            // 3 has to look below the direct children to return deep. other sits at y 5 and later
            // becomes the cube's parent.
            GameObject cube = Actor("cube");
            Transform tip = new GameObject("tip").transform, deep = new GameObject("deep").transform;
            tip.SetParent(cube.transform, false);
            deep.SetParent(tip, false);
            Transform other = new GameObject("other").transform;
            other.position = new Vector3(0, 5, 0);

            // Node 2 hands the cube's transform on as 2_result. The rotation of other at node 7
            // comes after node 6 has read the position, so the 90 degree turn about y does not
            // change the world value checked. Node 8 triggers nodes 9, 11 and 12 at once. The
            // position tween then leads on to the "moved" print, while the rotation tween ends its
            // path with an empty onFinished and the scale tween ends its path by being last.
            Run(host, Body("@cube other:Transform found:Transform world:Vector3 root:Transform curve:AnimationCurve",
                Flow("ActorTransform;actor=actor:cube",
                "TransformFind;transform=2_result;findName=\"deep\";result=O:@found",
                "TransformSetPosition;transform=2_result;local=true;setPosition=(1, 2, 3)",
                "TransformSetParent;transform=2_result;parent=@other;worldPositionStays=false",
                "TransformGetPosition;transform=2_result;result=O:@world",
                "TransformSetRotation;transform=@other;setRotation=(0, 0.7071068, 0, 0.7071068)",
                "TransformGetRoot;transform=@found;result=O:@root;onFinished=T:9,11,12",
                "TransformInterpolatePos;transform=2_result;fromPosition=(0, 0, 0);toPosition=(10, 0, 0);moveTime=1;local=true",
                "PrintLog;message=\"moved\";onFinished=T:",
                "TransformInterpolateRot;transform=@other;fromRotation=(0, 0.7071068, 0, 0.7071068);toRotation=(0, 1, 0, 0);moveTime=0.5;onFinished=T:",
                "TransformInterpolateScale;transform=@found;fromScale=(1, 1, 1);toScale=(3, 3, 3);moveTime=1;animCurve=@curve")),
                0, ("other", other));
            // The curve reaches the end value half way through the time.
            s_Script.FindVariable("curve").SetValue(new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 1)));
            // Run stepped no frames, so the curve is in its variable before node 12 reads it.
            // These two frames run the chain through node 8 and start the three tweens.
            Host.Frames(2);

            Assert.Same(deep, V("found"));
            // Set local (1, 2, 3), then moved under "other" (at y 5) keeping the local position.
            Near(new Vector3(1, 7, 3), V("world"));
            // The root walk from deep passes through tip and cube to other, because node 5 put the
            // cube under other.
            Assert.Same(other, V("root"));
            // Two frames into the one-second move from x 0 to 10, the cube is at most 1 along.
            float x = cube.transform.localPosition.x;
            Assert.InRange(x, 0f, 1f);
            // Thirty frames later the cube has moved on by at least 4 but not past 6.5. By then
            // the half-second rotation from 90 to 180 degrees about y has ended, and the scale,
            // whose curve reaches 1 at half the time, already sits at 3.
            Host.Frames(30);
            Assert.InRange(cube.transform.localPosition.x, x + 4f, 6.5f);
            Assert.True(Quaternion.Angle(other.rotation, Quaternion.Euler(0, 180, 0)) < 0.01f);
            Near(new Vector3(3, 3, 3), deep.localScale);
            // Nothing is logged yet, because the print waits for the position tween to finish.
            Assert.Empty(host.Log);
            // Seventy-two frames in all take the move past its second. The only log line is then
            // its print, and the cube rests at the end position.
            Host.Frames(40);
            Assert.Equal(new[] { "moved" }, host.Log);
            Near(new Vector3(10, 0, 0), cube.transform.localPosition);
        }

        [Fact]
        public void RectTransformNodesAndTheUtilityLayOutUIRectanglesInTheirParent()
        {
            using Host host = new Host();
            // The parent is 800 x 600 with its centre at (400, 300), so its lower left corner is
            // the world origin. The screen points given to the utility nodes are read in these
            // same coordinates.
            RectTransform root = new GameObject("ui").AddComponent<RectTransform>();
            root.sizeDelta = new Vector2(800, 600);
            root.position = new Vector3(400, 300, 0);
            RectTransform panel = new GameObject("panel").AddComponent<RectTransform>();
            panel.SetParent(root, false);

            // Every node gets rectTransform=@panel as its shared line. The setters at nodes 2 to 6
            // give the layout traced at the rect check. Node 9 then moves the panel to the top
            // edge before the screen-point nodes run, so those nodes see the top placement.
            Run(host, Body("panel:RectTransform rect:Rect corners:Vector3[] anchored:Vector2 inside:bool outside:bool=true local:Vector2 flipped:Vector2",
                Flow(2, "rectTransform=@panel",
                "RectTransformSetAnchorMin;anchorMin=(0, 0)",
                "RectTransformSetAnchorMax;anchorMax=(1, 0)",
                "RectTransformSetSizeDelta;sizeDelta=(-20, 100)",
                "RectTransformSetPivot;pivot=(0.5, 0)",
                "RectTransformSetAnchoredPosition;anchoredPosition=(0, 10)",
                "RectTransformGetRect;result=O:@rect",
                "RectTransformCallGetWorldCorners;fourCornersArray=@corners;resultArray=O:@corners",
                "RectTransformCallSetInsetAndSizeFromParentEdge;edge=Top;inset=5;size=50",
                "RectTransformGetAnchoredPosition;result=O:@anchored",
                "RectTransformUtilityCallRectangleContainsScreenPoint;rect=@panel;screenPoint=(400, 560);result=O:@inside",
                "RectTransformUtilityCallRectangleContainsScreenPoint;rect=@panel;screenPoint=(400, 500);result=O:@outside",
                "RectTransformUtilityCallScreenPointToLocalPointInRectangle;rect=@panel;screenPoint=(410, 560);localPoint=O:@local",
                "RectTransformUtilityCallFlipLayoutOnAxis;rect=@panel;axis=1;keepPositioning=false;recursive=false",
                "RectTransformGetAnchoredPosition;result=O:@flipped")),
                2, ("panel", panel));

            // Stretched along the parent's bottom edge: 800 - 20 wide, 100 high, its pivot 10 above the bottom middle.
            Assert.Equal(new Rect(-390, 0, 780, 100), V("rect"));
            Vector3[] corners = (Vector3[])V("corners");
            // World corners come lower left first and upper right third. With the pivot at (400,
            // 10), half the width (390) on either side and 100 above give (10, 10) and (790, 110).
            Near(new Vector3(10, 10, 0), corners[0]);
            Near(new Vector3(790, 110, 0), corners[2]);
            // Inset 5 from the top with a height of 50: the rect spans y 545..595 on the screen.
            Near(new Vector2(0, -55), V("anchored"));
            // At the top edge the panel covers y 545 to 595, so a point at y 560 lies inside it
            // and one at y 500 lies below it.
            Assert.Equal(true, V("inside"));
            Assert.Equal(false, V("outside"));
            // (410, 560), measured from the pivot at the middle of the bottom edge, (400, 545), is
            // (10, 15).
            Near(new Vector2(10, 15), V("local"));
            // Flipped upside down: pivot, position and anchors mirrored.
            Near(new Vector2(0.5f, 1f), panel.pivot);
            // The anchored y of -55 becomes 55 and the pivot y of 0 becomes 1. The top-edge
            // anchors at y 1 turn to 0, which leaves anchorMin at (0, 0).
            Near(new Vector2(0, 55), V("flipped"));
            Near(Vector2.zero, panel.anchorMin);
        }

        [Fact]
        public void RigidbodyNodesKeepWhatIsSetAndForcesChangeTheVelocity()
        {
            using Host host = new Host();
            GameObject ball = Actor("ball");
            ball.AddComponent<Rigidbody>();
            // The 2 x 2 x 2 box gives both the volume that SetDensity uses and the bounds that
            // ClosestPointOnBounds uses.
            ball.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);

            // Every Rigidbody node reads the body found at node 2 through the shared line.
            // SetDensity 0.5 times the box volume of 8 gives the mass 4, which replaces the 2 set
            // at node 3. still starts at (1, 1, 1), so the zero velocity checked at the end must
            // have been written by node 14.
            Run(host, Body("@ball vel:Vector3 closest:Vector3 mass:float sleeping:bool still:Vector3=(1,1,1)",
                Flow(2, "rigidbody=2_component",
                "ActorGetComponent;actor=actor:ball;componentType=type:UnityEngine.Rigidbody",
                "RigidbodySetMass;mass=2",
                "RigidbodySetVelocity;velocity=(1, 2, 3)",
                "RigidbodyCallAddForce;force=(0, 10, 0);mode=Impulse",
                "RigidbodyGetVelocity;result=O:@vel",
                "RigidbodyCallMovePosition;pos=(4, 0, 0)",
                "RigidbodyCallClosestPointOnBounds;pos=(10, 0, 0);result=O:@closest",
                "RigidbodyCallSetDensity;density=0.5",
                "RigidbodyGetMass;result=O:@mass",
                "RigidbodyCallSleep",
                "RigidbodyCallIsSleeping;result=O:@sleeping",
                "RigidbodyGetVelocity;result=O:@still")),
                2);

            // An impulse of 10 up on a mass of 2 adds 5 to the velocity that was set.
            Near(new Vector3(1, 7, 3), V("vel"));
            // The MovePosition target is read back as the transform's position after the two
            // frames.
            Near(new Vector3(4, 0, 0), ball.transform.position);
            // With the body at x 4 the box spans x 3 to 5, so the point on it closest to (10, 0,
            // 0) is (5, 0, 0).
            Near(new Vector3(5, 0, 0), V("closest"));
            // Density 0.5 over the 2 x 2 x 2 box collider; a sleeping body is still.
            Assert.Equal(4f, V("mass"));
            Assert.Equal(true, V("sleeping"));
            Near(Vector3.zero, V("still"));
        }

        [Fact]
        public void ColliderShapesAnswerTheRaycastsAndTheHitGettersReadWhatWasHit()
        {
            using Host host = new Host();
            // The truck is a rigidbody whose child wall holds the box, one unit up at (0, 1, 10)
            // in world space, so raycast hits on the wall report the truck's transform.
            Transform truck = new GameObject("truck").AddComponent<Rigidbody>().transform;
            truck.position = new Vector3(0, 0, 10);
            BoxCollider wall = new GameObject("wall").AddComponent<BoxCollider>();
            wall.transform.SetParent(truck, false);
            wall.transform.localPosition = new Vector3(0, 1, 0);
            // A 10 x 10 floor quad at y 0, with uv running from 0 to 1 as x and z go from -5 to 5.
            // Triangle 0 is (-5, -5), (5, 5), (5, -5) in x and z, the half where z is below x.
            Mesh quad = new Mesh { vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, 5) } };
            quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
            quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            new GameObject("floor").AddComponent<MeshCollider>().sharedMesh = quad;
            Camera cam = new GameObject("cam").AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 10, 0);
            // Turned 90 degrees about x, the camera looks straight down from y 10, with its right
            // along +x and its up along +z.
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.orthographic = true;
            CapsuleCollider pill = new GameObject("pill").AddComponent<CapsuleCollider>();
            pill.transform.position = new Vector3(20, 0, 0);
            SphereCollider ball = new GameObject("ball").AddComponent<SphereCollider>();
            ball.transform.position = new Vector3(0, 0, 20);
            // A 2 x 2 box collider centred at x 5 with its own Rigidbody2D. Its left edge, at x 4,
            // is what the 2D ray meets.
            GameObject crate2d = new GameObject("crate2d");
            crate2d.transform.position = new Vector3(5, 0, 0);
            crate2d.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            Rigidbody2D body2d = crate2d.AddComponent<Rigidbody2D>();

            // Branch nodes send their expected case on with T:+ and the other case to Wrong (node
            // 99). Node 3 and node 5 must hit, node 12 must hit in 2D, and node 15, limited to 5
            // along z, must miss the wall at z 9 before node 16 prints "done". Node 5 reads the
            // viewport ray of node 4 as 4_result, and later nodes read node 5's hit as 5_hitInfo.
            Run(host, Body("wall:BoxCollider cam:Camera pill:CapsuleCollider ball:SphereCollider d:float t:Transform tri:int=-1 uv:Vector2 bounds:Bounds closest:Vector3 " +
                "hit2:RaycastHit2D frac:float rb2:Rigidbody2D",
                Flow("BoxColliderSetSize;boxCollider=@wall;size=(4, 4, 2)",
                "PhysicsRaycast;origin=(0, 1, 0);direction=(0, 0, 1);distance=100;layerMask=-1;hitDistance=O:@d;hitTransform=O:@t;onTrue=T:+;onFalse=T:99",
                "CameraCallViewportPointToRay;camera=@cam;pos=(0.6, 0.5, 0)",
                "PhysicsRaycastScriptAction3;ray=4_result;distance=100;layerMask=-1;onTrue=T:+;onFalse=T:99",
                "RaycastHitGetTriangleIndex;raycastHit=5_hitInfo;result=O:@tri",
                "RaycastHitGetTextureCoord;raycastHit=5_hitInfo;result=O:@uv",
                "CapsuleColliderSetHeight;capsuleCollider=@pill;height=6",
                "ColliderGetBounds;collider=@pill;result=O:@bounds",
                "SphereColliderSetRadius;sphereCollider=@ball;radius=2",
                "ColliderCallClosestPointOnBounds;collider=@ball;pos=(0, 0, 30);result=O:@closest",
                "PhysicsRaycast2DScriptAction2;origin=(0, 0);direction=(1, 0);distance=10;layerMask=-1;hitInfo=O:@hit2;onTrue=T:+;onFalse=T:99",
                "RaycastHit2DGetFraction;raycastHit2D=@hit2;result=O:@frac",
                "RaycastHit2DGetRigidbody;raycastHit2D=@hit2;result=O:@rb2",
                "PhysicsRaycast;origin=(0, 1, 0);direction=(0, 0, 1);distance=5;layerMask=-1;onTrue=T:99;onFalse=T:+",
                "PrintLog;message=\"done\""), Wrong),
                2, ("wall", wall), ("cam", cam), ("pill", pill), ("ball", ball));

            // A log holding only "done" shows that no branch reached node 99.
            Assert.Equal(new[] { "done" }, host.Log);
            // The 4 x 4 x 2 box at z 10 is met at z 9 (and not within 5); the hit reports the rigidbody's transform.
            Assert.Equal(9f, (float)V("d"), 4);
            Assert.Same(truck, V("t"));
            // The orthographic camera looks down; 0.6 across its view is 0.2 * 5 * aspect right of the middle, over the floor's first triangle.
            Assert.Equal(0, V("tri"));
            // u is (x + 5) / 10 for the hit x of 0.2 * 5 * 1920 / 1080, about 1.78, and v is 0.5
            // for z 0. The hit point has z below x, which puts it in triangle 0.
            Near(new Vector2((0.2f * 5f * 1920f / 1080f + 5f) / 10f, 0.5f), V("uv"));
            Bounds b = (Bounds)V("bounds");
            // A height of 6 with the default radius of 0.5 gives a 1 x 6 x 1 box around the pill
            // at (20, 0, 0).
            Near(new Vector3(20, 0, 0), b.center);
            Near(new Vector3(1, 6, 1), b.size);
            // The radius-2 sphere at z 20 reaches z 22, the point of its bounds nearest to z 30.
            Near(new Vector3(0, 0, 22), V("closest"));
            // The ray from the origin along +x meets the crate's left edge 4 into its length of
            // 10, a fraction of 0.4.
            Assert.Equal(0.4f, (float)V("frac"), 4);
            Assert.Same(body2d, V("rb2"));
        }

        [Fact]
        public void CollisionEventsHandTheirContactsToTheCollisionAndContactGetters()
        {
            using Host host = new Host();
            // The script sits on player, which holds the colliders that the collisions name as its
            // own. The events are sent to player with SendMessage, so the holder has to be there
            // rather than on the new object Run would make.
            GameObject player = new GameObject("player");
            SphereCollider own = player.AddComponent<SphereCollider>();
            CircleCollider2D own2d = player.AddComponent<CircleCollider2D>();
            // The colliders hit sit under the bodies that own them.
            Rigidbody rock = new GameObject("rock").AddComponent<Rigidbody>();
            SphereCollider shell = new GameObject("shell").AddComponent<SphereCollider>();
            shell.transform.SetParent(rock.transform, false);
            Transform floor = new GameObject("floor").AddComponent<Rigidbody2D>().transform;
            BoxCollider2D tile = new GameObject("tile").AddComponent<BoxCollider2D>();
            tile.transform.SetParent(floor, false);

            // Node 2 prints once at the start. Nodes 10 to 18 and 20 to 25 are two separate flows,
            // each starting from an event node whose onEvent=T:+ leads to the id after it. The 3D
            // flow picks contact 1, the second of the two, through ArrayGetItem.
            string body = Body("rel:Vector3 hitBody:Rigidbody hitObject:GameObject point:Vector3 normal:Vector3 other:Collider point2:Vector2 other2:Collider2D tf2:Transform",
                N(2, "PrintLog", "message=\"ready\""),
                Flow(10, null, "OnUnityCollisionEnterScriptEvent;onEvent=T:+",
                "CollisionGetRelativeVelocity;collision=10_collision;result=O:@rel",
                "CollisionGetRigidbody;collision=10_collision;result=O:@hitBody",
                "CollisionGetGameObject;collision=10_collision;result=O:@hitObject",
                "CollisionGetContacts;collision=10_collision",
                "ArrayGetItem;array=14_result;index=1",
                "ContactPointGetPoint;contactPoint=15_item;result=O:@point",
                "ContactPointGetNormal;contactPoint=15_item;result=O:@normal",
                "ContactPointGetOtherCollider;contactPoint=15_item;result=O:@other"),
                Flow(20, null, "OnUnityCollisionEnter2DScriptEvent;onEvent=T:+",
                "Collision2DGetContacts;collision2D=20_collision",
                "ArrayGetItem;array=21_result;index=0",
                "ContactPoint2DGetPoint;contactPoint2D=22_item;result=O:@point2",
                "ContactPoint2DGetOtherCollider;contactPoint2D=22_item;result=O:@other2",
                "Collision2DGetTransform;collision2D=20_collision;result=O:@tf2"));
            // Added directly with no objects handed over. s_Script is set by hand so that V reads
            // this script.
            s_Script = Host.AddHolder<ScriptComponent>(player, Host.Asset(body)).Script;
            Host.Frames(1);
            // Only the entrypoint's print has run; no collision has been sent yet.
            Assert.Equal(new[] { "ready" }, host.Log);

            // The physics engine's part: the rock hits the player with two contacts, then a 2D tile does.
            player.SendMessage("OnCollisionEnter", new Collision(shell, new Vector3(0, -3, 0), new[] { new ContactPoint(Vector3.zero, Vector3.up, own, shell),
                new ContactPoint(new Vector3(0.1f, 0.5f, 0), new Vector3(0, 0.8f, 0.6f), own, shell) }));
            // The 2D contact names tile as the other collider, and tile sits under floor, which
            // owns the Rigidbody2D.
            player.SendMessage("OnCollisionEnter2D", new Collision2D(tile, own2d, new Vector2(2, 0), new[] { new ContactPoint2D(new Vector2(0.5f, 0), Vector2.left, own2d, tile) }));
            Host.Frames(1);

            // The relative velocity given to the Collision comes back unchanged. The rigidbody and
            // game object reported are those of rock, the body above the hit collider shell, not
            // shell's own.
            Near(new Vector3(0, -3, 0), V("rel"));
            Assert.Same(rock, V("hitBody"));
            Assert.Same(rock.gameObject, V("hitObject"));
            Near(new Vector3(0.1f, 0.5f, 0), V("point"));
            Near(new Vector3(0, 0.8f, 0.6f), V("normal"));
            Assert.Same(shell, V("other"));
            Near(new Vector2(0.5f, 0), V("point2"));
            Assert.Same(tile, V("other2"));
            // The 2D collision's transform is floor, the body's transform, because tile itself has
            // no Rigidbody2D.
            Assert.Same(floor, V("tf2"));
        }

        [Fact]
        public void ParticleSystemNodesSetTheModulesEmitAndPlayUntilTheDurationEnds()
        {
            using Host host = new Host();
            GameObject sparks = Actor("sparks");
            ParticleSystem system = sparks.AddComponent<ParticleSystem>();
            // The child starts with playOnAwake off, so it stays stopped until node 11 plays the
            // parent together with its children.
            ParticleSystem child = new GameObject("embers").AddComponent<ParticleSystem>();
            child.transform.SetParent(sparks.transform, false);
            ParticleSystem.MainModule childMain = child.main;
            childMain.playOnAwake = false;
            ParticleSystem smoke = new GameObject("smoke").AddComponent<ParticleSystem>();

            // The shared particleSystem=2_component line drives the nodes on sparks; nodes 3 and 4
            // name their own system instead. The 5.5 s pause at node 13 outlasts the 5 s duration,
            // so nodes 14 and 15 read the system after it has stopped.
            Run(host, Body("@sparks smoke:ParticleSystem smoking:bool child:ParticleSystem waiting:bool=true rate:float count:int playing:bool stopped:bool left:int=-1",
                Flow(2, "particleSystem=2_component",
                "ActorGetComponent;actor=actor:sparks;componentType=type:UnityEngine.ParticleSystem",
                "ParticleSystemGetIsPlaying;particleSystem=@smoke;result=O:@smoking",
                "ParticleSystemGetIsPlaying;particleSystem=@child;result=O:@waiting",
                "ParticleSystemSetLoop;loop=false",
                "ParticleSystemSetEmissionRate;emissionRate=25",
                "ParticleSystemGetEmissionRate;result=O:@rate",
                "ParticleSystemSetStartLifetime;startLifetime=0.5",
                "ParticleSystemCallEmit0;count=3",
                "ParticleSystemGetParticleCount;result=O:@count",
                "ParticleSystemCallPlay1;withChildren=true",
                "ParticleSystemGetIsPlaying;result=O:@playing",
                "Pause;pauseTime=5.5",
                "ParticleSystemGetIsStopped;result=O:@stopped",
                "ParticleSystemGetParticleCount;result=O:@left")),
                2, ("smoke", smoke), ("child", child));

            // A system set to play on awake is playing; one that is not waits until played (with its parent here).
            Assert.Equal(true, V("smoking"));
            Assert.Equal(false, V("waiting"));
            // The rate set is the rate read back.
            Assert.Equal(25f, V("rate"));
            // Node 10 counts right after the Emit of 3 at node 9, before node 11 plays the system.
            Assert.Equal(3, V("count"));
            Assert.Equal(true, V("playing"));
            Assert.True(child.isPlaying);
            // Sixty frames later the system's time is near 1 s. The emitted particles had
            // lifetimes of 0.5 s.
            Host.Frames(60);
            Assert.InRange(system.time, 0.9f, 1.1f);
            Assert.Equal(0, system.particleCount);
            // The system does not loop: it stops at its duration (5 s) and the script reads it stopped.
            Host.Frames(300);
            Assert.Equal(true, V("stopped"));
            Assert.Equal(0, V("left"));
        }

        [Fact]
        public void RendererNodesGiveTheirOwnMaterialCopiesAndKeepColoursMeshesSpritesAndTextures()
        {
            using Host host = new Host();
            // The shared asset starts white, and the script's changes must leave it white.
            Material wood = new Material(new Shader("Standard")) { name = "Wood", color = Color.white };
            GameObject crate = Actor("crate");
            crate.transform.position = new Vector3(3, 0, 0);
            crate.AddComponent<MeshRenderer>().sharedMaterial = wood;
            // The mesh's two corner vertices give it 2 x 2 x 2 bounds, which the renderer reports
            // around the crate at (3, 0, 0).
            Mesh cube = new Mesh { vertices = new[] { new Vector3(-1, -1, -1), new Vector3(1, 1, 1) } };
            MeshFilter filter = crate.AddComponent<MeshFilter>();
            filter.sharedMesh = cube;
            SpriteRenderer icon = new GameObject("icon").AddComponent<SpriteRenderer>();
            CanvasRenderer panel = new GameObject("panel").AddComponent<CanvasRenderer>();
            Texture tex = new Texture();
            Sprite sprite = new Sprite();

            // Node 3 reads the renderer's material into mat, and the later material nodes work on
            // that copy. Node 6 lerps from the white asset to mat, which node 4 has already turned
            // red, so t 0.5 gives (1, 0.5, 0.5, 1). The CanvasRenderer alpha set at node 14
            // replaces the alpha of 1 from the colour set at node 13.
            Run(host, Body("@crate wood:Material tex:Texture filter:MeshFilter icon:SpriteRenderer panel:CanvasRenderer sprite:Sprite mat:Material col:Color shared:Material " +
                "bounds:Bounds mesh:Mesh cr:Color tex2:Texture",
                Flow(2, "renderer=2_component",
                "ActorGetComponent;actor=actor:crate;componentType=type:UnityEngine.MeshRenderer",
                "RendererGetMaterial;material=O:@mat",
                "MaterialCallSetColor;material=@mat;propertyName=\"_Color\";color=(1, 0, 0, 1)",
                "MaterialSetMainTexture;material=@mat;mainTexture=@tex",
                "MaterialCallLerp;material=@mat;start=@wood;end=@mat;t=0.5",
                "MaterialGetColor;material=@mat;result=O:@col",
                "RendererGetSharedMaterial;sharedMaterial=O:@shared",
                "RendererBounds;result=O:@bounds",
                "MeshRendererGetSharedMesh;meshFilter=@filter;sharedMesh=O:@mesh",
                "SpriteRendererSetColor;spriteRenderer=@icon;color=(0, 1, 0, 0.5)",
                "SpriteRendererSetSprite;spriteRenderer=@icon;sprite=@sprite",
                "CanvasRendererCallSetColor;canvasRenderer=@panel;color=(0.2, 0.4, 0.6, 1)",
                "CanvasRendererCallSetAlpha;canvasRenderer=@panel;alpha=0.25",
                "CanvasRendererCallGetColor;canvasRenderer=@panel;result=O:@cr",
                "MaterialCallGetTexture0;material=@mat;propertyName=\"_MainTex\";result=O:@tex2")),
                2, ("wood", wood), ("tex", tex), ("filter", filter), ("icon", icon), ("panel", panel), ("sprite", sprite));

            // The renderer's own copy took the changes; the shared asset did not.
            Material mat = (Material)V("mat");
            // Reading the material gives an instance named after the asset plus " (Instance)", and
            // from then on the renderer's shared material is that same instance.
            Assert.Equal("Wood (Instance)", mat.name);
            Assert.Same(mat, V("shared"));
            Assert.Equal(Color.white, wood.color);
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), V("col"));
            // The texture given to mainTexture at node 5 is what _MainTex returns.
            Assert.Same(tex, V("tex2"));
            Bounds b = (Bounds)V("bounds");
            Near(new Vector3(3, 0, 0), b.center);
            Near(new Vector3(2, 2, 2), b.size);
            Assert.Same(cube, V("mesh"));
            Assert.Equal(new Color(0, 1, 0, 0.5f), icon.color);
            Assert.Same(sprite, icon.sprite);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.25f), V("cr"));
        }

        [Fact]
        public void AudioNodesSetTheSourceAndItsTimeRunsWithThePitchUntilTheClipEnds()
        {
            using Host host = new Host();
            AudioSource source = Actor("speaker").AddComponent<AudioSource>();
            // 44100 samples at 44100 Hz make a clip one second long.
            AudioClip clip = AudioClip.Create("beep", 44100, 2, 44100, false);

            // Two 0.1 s pauses bracket the time set at node 10, so the time is read 0.1 s after it
            // was set to 0.5. The one-shot node at node 7 reports the clip's length through
            // clipLength.
            Run(host, Body("@speaker clip:AudioClip len:float oneShot:float time:float playing:bool vol:float",
                Flow(2, "audioSource=2_component",
                "ActorGetComponent;actor=actor:speaker;componentType=type:UnityEngine.AudioSource",
                "CytaZa.Audio.AudioSourceSetClip;clip=@clip",
                "CytaZa.Audio.AudioSourceSetVolume;volume=0.5",
                "CytaZa.Audio.AudioSourceSetPitch;pitch=2",
                "AudioClipGetLength;audioClip=@clip;result=O:@len",
                "CytaZa.Audio.PlayClipAtPointScriptAction;clip=@clip;volume=0.8;playPosition=(1, 2, 3);clipLength=O:@oneShot",
                "CytaZa.Audio.AudioSourceGetVolume;result=O:@vol",
                "Pause;pauseTime=0.1",
                "CytaZa.Audio.AudioSourceSetTime;time=0.5",
                "Pause;pauseTime=0.1",
                "CytaZa.Audio.AudioSourceGetTime;result=O:@time",
                "CytaZa.Audio.AudioSourceGetIsPlaying;result=O:@playing")),
                1, ("clip", clip));

            Assert.Same(clip, source.clip);
            Assert.Equal(2f, source.pitch);
            Assert.Equal(1f, V("len"));
            Assert.Equal(0.5f, V("vol"));
            Assert.Equal(1f, V("oneShot"));
            // The one-shot node leaves a separate object named "One shot audio" at the play
            // position, playing at the volume it was given.
            AudioSource oneShot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
            Assert.True(oneShot.isPlaying);
            Near(new Vector3(1, 2, 3), oneShot.transform.position);
            Assert.Equal(0.8f, oneShot.volume);

            // The game starts the source; the script moves it to 0.5 s and reads it 0.1 s later at pitch 2.
            source.Play();
            Host.Frames(14);
            // 0.5 s plus 0.1 s at pitch 2 is 0.7 s into the clip, hence the range from 0.65 to
            // 0.75.
            Assert.InRange((float)V("time"), 0.65f, 0.75f);
            Assert.Equal(true, V("playing"));
            // The 0.3 s left in the clip take 0.15 s at pitch 2, and the source has stopped after
            // 20 more frames.
            Host.Frames(20);
            Assert.False(source.isPlaying);
            // The one-shot object is gone once its one-second clip has ended.
            Host.Frames(30);
            Assert.Null(GameObject.Find("One shot audio"));
        }

        [Fact]
        public void AnimationNodesPlayAndQueueClipsAndAnimatorNodesSetParametersAndWaitForAState()
        {
            using Host host = new Host();
            GameObject hero = Actor("hero");
            Animation animation = hero.AddComponent<Animation>();
            // walk is on the component from the start; the script adds jump at node 3.
            animation.AddClip(new AnimationClip { name = "walk", length = 1f, wrapMode = WrapMode.Loop }, "walk");
            AnimationClip jump = new AnimationClip { name = "jump", length = 0.5f, wrapMode = WrapMode.Once };
            Animator animator = hero.AddComponent<Animator>();

            // The first flow ends at node 8, which gets the Animator. Being last, it needs its own
            // onFinished=T:+ to reach node 9, the first id of the second flow, where every node
            // reads the animator from 8_result. Node 7 is given no curve and so evaluates its
            // default.
            Run(host, Body("@hero jump:AnimationClip played:bool clips:int eval:float speed:float trigger:bool",
                Flow(2, "animation=2_component",
                "ActorGetComponent;actor=actor:hero;componentType=type:UnityEngine.Animation",
                "AnimationCallAddClip0;clip=@jump;newName=\"jump\"",
                "AnimationCallPlay1;animationName=\"jump\";mode=StopSameLayer;result=O:@played",
                "AnimationCallPlayQueued;animationName=\"walk\";queue=CompleteOthers;mode=StopSameLayer",
                "AnimationCallGetClipCount;result=O:@clips",
                "AnimationCurveEvaluate;time=0.25;result=O:@eval",
                "ActorAnimator;actor=actor:hero;onFinished=T:+") +
                Flow(9, "animator=8_result",
                "AnimatorSetFloatParam;paramName=\"Speed\";paramValue=2.5",
                "AnimatorTrigger;triggerName=\"Jump\"",
                "AnimatorGetFloatParam;paramName=\"Speed\";paramValue=O:@speed",
                "AnimatorGetBoolParam;paramName=\"Jump\";paramValue=O:@trigger",
                "AnimatorWaitForState;layer=0;stateName=\"Land\"",
                "PrintLog;message=\"landed\"")),
                2, ("jump", jump));

            Assert.Equal(true, V("played"));
            // PlayQueued with CompleteOthers leaves walk waiting until jump ends.
            Assert.True(animation.IsPlaying("jump"));
            Assert.False(animation.IsPlaying("walk"));
            // walk, jump and the queued copy of walk; the default curve is the line from (0, 0) to (1, 1).
            Assert.Equal(3, V("clips"));
            Assert.Equal(0.25f, (float)V("eval"), 4);
            Assert.Equal(2.5f, V("speed"));
            // Reading the trigger as a bool parameter gives true right after AnimatorTrigger has
            // set it.
            Assert.Equal(true, V("trigger"));
            // The jump ends after 0.5 s and the queued walk takes over; the script waits until the animator is in "Land".
            Host.Frames(40);
            Assert.False(animation.IsPlaying("jump"));
            // The component is still playing, because the queued walk has taken over from jump.
            Assert.True(animation.isPlaying);
            Assert.Empty(host.Log);
            // AnimatorWaitForState holds node 14 back until the animator is put into "Land" here;
            // one frame later the print is logged.
            animator.Play("Land", 0);
            Host.Frames(1);
            Assert.Equal(new[] { "landed" }, host.Log);
        }

        [Fact]
        public void CameraNodesSetTheViewAndProjectPointsAndRaysThroughIt()
        {
            using Host host = new Host();
            Camera cam = new GameObject("eye").AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
            // A unit box at the origin, ten units in front of the camera at z -10.
            Transform target = new GameObject("target").AddComponent<BoxCollider>().transform;

            // Every node uses the camera from the shared line. Node 7's ray starts at pixel (480,
            // 540), the middle of the 960-pixel-wide left half, and node 8 sends a miss to Wrong.
            // The aspect fixed at 2 by node 9 lasts until ResetAspect at node 11.
            Run(host, Body("cam:Camera w:float aspect:float screen:Vector3 hitTf:Transform hitDist:float set:float reset:float",
                Flow(2, "camera=@cam",
                "CameraSetFieldOfView;fieldOfView=90",
                "CameraSetRect;rect=(0, 0, 0.5, 1)",
                "CameraGetPixelWidth;result=O:@w",
                "CameraGetAspect;result=O:@aspect",
                "CameraCallWorldToScreenPoint;pos=(5, 0, 0);result=O:@screen",
                "CameraCallScreenPointToRay;pos=(480, 540, 0)",
                "PhysicsRaycastScriptAction2;ray=7_result;distance=100;hitTransform=O:@hitTf;hitDistance=O:@hitDist;onTrue=T:+;onFalse=T:99",
                "CameraSetAspect;aspect=2",
                "CameraGetAspect;result=O:@set",
                "CameraCallResetAspect",
                "CameraGetAspect;result=O:@reset"), Wrong),
                2, ("cam", cam));

            // The left half of the 1920 x 1080 screen.
            Assert.Equal(960f, V("w"));
            Assert.Equal(960f / 1080f, (float)V("aspect"), 4);
            // At 10 in front with a 90 degree view the half width is 10 * aspect: x 5 is 0.78125 across the 960 pixels.
            Near(new Vector3(750, 540, 10), V("screen"), 1e-2f);
            // The ray through the middle starts on the near plane and meets the unit box at z -0.5.
            Assert.Same(target, V("hitTf"));
            // The ray starts on the near plane, nearClipPlane in front of z -10, so the distance
            // to the face at z -0.5 is 9.5 less that amount.
            Assert.Equal(9.5f - cam.nearClipPlane, (float)V("hitDist"), 3);
            Assert.Equal(2f, V("set"));
            // After ResetAspect the aspect again follows the pixel rect, 960 / 1080.
            Assert.Equal(960f / 1080f, (float)V("reset"), 4);
        }

        [Fact]
        public void ScreenAndQualitySettingsNodesSetWhatTheGettersReadBack()
        {
            using Host host = new Host();
            // The whole run sits in the try, so the settings are put back even when a check fails.
            try
            {
                // sleep is declared with a dotted type name, which Body keeps as given, so its
                // type is the library's ScreenSleepTimeout and not one from UnityEngine. full
                // starts true, so the false read back is a real write. The quality level is set to
                // 2 and then raised once, to 3.
                Run(host, Body("w:int full:bool=true sleep:CytaZa.ScreenSleepTimeout orientation:ScreenOrientation locked:bool level:int shadows:float",
                    Flow("ScreenCallSetResolution1;width=800;height=600;fullscreen=false",
                    "ScreenGetWidth;result=O:@w",
                    "ScreenGetFullScreen;result=O:@full",
                    "ScreenSetSleepTimeout;sleepTimeout=NeverSleep",
                    "ScreenGetSleepTimeout;result=O:@sleep",
                    "ScreenSetOrientation;orientation=Portrait",
                    "ScreenGetOrientation;result=O:@orientation",
                    "ScreenSetLockCursor;lockCursor=true",
                    "ScreenGetLockCursor;result=O:@locked",
                    "QualitySettingsCallSetQualityLevel;index=2",
                        "QualitySettingsCallIncreaseLevel",
                    "QualitySettingsCallGetQualityLevel;result=O:@level",
                    "QualitySettingsSetShadowDistance;shadowDistance=40",
                    "QualitySettingsGetShadowDistance;result=O:@shadows")),
                    2);

                Assert.Equal(800, V("w"));
                // No node reads the height; it is checked on Screen directly.
                Assert.Equal(600, Screen.height);
                Assert.Equal(false, V("full"));
                Assert.Equal(ScreenSleepTimeout.NeverSleep, V("sleep"));
                // The library's NeverSleep reaches Unity's Screen.sleepTimeout as
                // SleepTimeout.NeverSleep.
                Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
                Assert.Equal(ScreenOrientation.Portrait, V("orientation"));
                Assert.Equal(true, V("locked"));
                Assert.Equal(3, V("level"));
                Assert.Equal(40f, V("shadows"));
            }
            finally
            {
                // These settings outlive EngineHost.Reset.
                Screen.fullScreen = true;
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                Cursor.lockState = CursorLockMode.None;
                QualitySettings.SetQualityLevel(5, true);
                QualitySettings.shadowDistance = 150f;
            }
        }

        [Fact]
        public void CanvasNodesSetSortingAndRenderModeAndAPixelPerfectCanvasSnapsPoints()
        {
            using Host host = new Host();
            RectTransform root = new GameObject("canvas").AddComponent<RectTransform>();
            // The canvas sits at the fractional pixel (400.4, 300.2), which gives pixel snapping
            // something to round.
            root.position = new Vector3(400.4f, 300.2f, 0);
            Canvas canvas = root.gameObject.AddComponent<Canvas>();
            RectTransform innerRect = new GameObject("inner").AddComponent<RectTransform>();
            innerRect.SetParent(root, false);
            Canvas inner = innerRect.gameObject.AddComponent<Canvas>();
            Camera cam = new GameObject("uicam").AddComponent<Camera>();
            // The camera draws to the left half of the screen only.
            cam.rect = new Rect(0, 0, 0.5f, 1);

            // tf is the canvas's own RectTransform, the element whose point node 3 snaps. The
            // snapped screen pixel (401, 301), less the canvas position, gives the local point
            // (0.6, 0.8). Nodes 4 and 5 switch the canvas to camera space with cam before node 6
            // reads its pixel rect.
            Run(host, Body("canvas:Canvas inner:Canvas cam:Camera tf:Transform snapped:Vector2 pix:Rect innerRoot:bool=true order:int mat:Material",
                Flow("CanvasSetPixelPerfect;canvas=@canvas;pixelPerfect=true",
                "RectTransformUtilityCallPixelAdjustPoint;point=(0.3, 0.6);elementTransform=@tf;canvas=@canvas;result=O:@snapped",
                "CanvasSetRenderMode;canvas=@canvas;renderMode=ScreenSpaceCamera",
                "CanvasSetWorldCamera;canvas=@canvas;worldCamera=@cam",
                "CanvasGetPixelRect;canvas=@canvas;result=O:@pix",
                "CanvasGetIsRootCanvas;canvas=@inner;result=O:@innerRoot",
                "CanvasSetOverrideSorting;canvas=@inner;overrideSorting=true",
                "CanvasSetSortingOrder;canvas=@inner;sortingOrder=3",
                "CanvasGetSortingOrder;canvas=@inner;result=O:@order",
                "CanvasCallGetDefaultCanvasMaterial;result=O:@mat")),
                2, ("canvas", canvas), ("inner", inner), ("cam", cam), ("tf", root));

            // (0.3, 0.6) from (400.4, 300.2) is on screen pixel (400.7, 300.8): snapped to (401, 301).
            Near(new Vector2(0.6f, 0.8f), V("snapped"), 1e-3f);
            // Drawn through the camera, the canvas covers the camera's part of the screen.
            Assert.Equal(new Rect(0, 0, 960, 1080), V("pix"));
            // inner is nested under another canvas and so is not a root canvas. innerRoot starts
            // true, so the false has to be written.
            Assert.Equal(false, V("innerRoot"));
            Assert.True(inner.overrideSorting);
            Assert.Equal(3, V("order"));
            Assert.Same(Canvas.GetDefaultCanvasMaterial(), V("mat"));
        }

        [Fact]
        public void LoadLevelNodesKeepTheScriptRunningAcrossTheLoadsUntilItsLastPathEnds()
        {
            using Host host = new Host();
            // With three build scenes the level count is 3, and index 2 is Level3.
            EngineHost.BuildScenes = new List<string> { "Main", "Level2", "Level3" };
            // Nodes 7 and 10 name afterLoaded, so each goes on only when its load has finished,
            // and the node after it reads the level that is current then. Run steps no frames, so
            // the first checks come after a single frame.
            ScriptComponent sc = Run(host, Body("count:int first:string rate:int",
                Flow("ApplicationGetLevelCount;result=O:@count",
                "ApplicationGetLoadedLevelName;result=O:@first",
                "ApplicationSetTargetFrameRate;targetFrameRate=30",
                "ApplicationGetTargetFrameRate;result=O:@rate",
                "ApplicationCallOpenURL;url=\"https://example.com/help\"",
                "ApplicationCallLoadLevelName;levelName=\"Level2\";asynchronous=false;afterLoaded=T:+",
                    "ApplicationGetLoadedLevelName",
                "PrintLogArg;message=\"now in {0}\";arg=8_result",
                "ApplicationCallLoadLevelIndex;index=2;asynchronous=true;afterLoaded=T:+",
                    "ApplicationGetLoadedLevel",
                "PrintLogArg;message=\"now at {0}\";arg=11_result")),
                0);
            // Kept in a local for the checks and the finally block after the loads.
            Script script = s_Script;
            try
            {
                Host.Frames(1);
                Assert.Equal(3, V("count"));
                Assert.Equal("Main", V("first"));
                Assert.Equal(30, V("rate"));
                Assert.Equal(new[] { "https://example.com/help" }, EngineHost.OpenedURLs);
                // The holder goes with the first scene; its script goes on in the background through both loads, then ends.
                Host.Frames(6);
                // sc == null uses Unity's equality, which is true for a destroyed component.
                Assert.True(sc == null);
                Assert.Equal("Level3", SceneManager.GetActiveScene().name);
                Assert.Equal(new[] { "now in Level2", "now at 2" }, host.Log);
                // After the last print the script has no path left and is no longer active.
                Assert.False(script.IsActive);
            }
            finally
            {
                // A script left running in the background would go on into the next test.
                if (script.IsActive) script.Deactivate();
                EngineHost.OpenedURLs.Clear();
                Application.targetFrameRate = -1;
            }
        }

        [Fact]
        public void PlayerPrefsResourcesAndTextAssetNodesStoreAndLoad()
        {
            using Host host = new Host();
            // A fresh folder under the temp path, named with a new GUID, so that runs do not share
            // files; the finally block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "NodesUnityTests-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "Levels"));
            File.WriteAllText(Path.Combine(folder, "Levels", "one.txt"), "hello");
            File.WriteAllText(Path.Combine(folder, "Levels", "two.txt"), "hi");
            // Resources paths in the script are read from this folder with the extension left off:
            // "Levels/one" loads one.txt, as the "hello" check shows.
            EngineHost.ResourcesFolder = folder;
            GameObject off = new GameObject("off");
            Camera hidden = off.AddComponent<Camera>();
            // The camera's object is inactive, yet FindObjectsOfTypeAll must still return it.
            off.SetActive(false);
            try
            {
                // The PlayerPrefs nodes write coins, read it back and then delete it, so the read
                // after the delete returns its default of -1. gems and name were never set, so
                // they give false and the default "none". Node 13 turns the result of the async
                // load at node 12 into a TextAsset for the bytes read at node 14.
                Run(host, Body("coins:int hasGems:bool=true name:string after:int text:string all:int ok:bool bytes:byte[] cams:Camera[]",
                    Flow("PlayerPrefsCallSetInt;key=\"coins\";value=7",
                    "PlayerPrefsCallGetInt;key=\"coins\";defaultValue=0;result=O:@coins",
                    "PlayerPrefsCallHasKey;key=\"gems\";result=O:@hasGems",
                    "PlayerPrefsCallGetString;key=\"name\";defaultValue=\"none\";result=O:@name",
                    "PlayerPrefsCallDeleteKey;key=\"coins\"",
                    "PlayerPrefsCallGetInt;key=\"coins\";defaultValue=-1;result=O:@after",
                    "ResourcesCallLoad1;path=\"Levels/one\";systemTypeInstance=type:UnityEngine.TextAsset",
                    "TextAssetGetText;textAsset=8_result;text=O:@text",
                    "ResourcesCallLoadAll0;path=\"Levels\";systemTypeInstance=type:UnityEngine.TextAsset",
                    "ArrayLength;array=10_result;length=O:@all",
                    "ResourcesCallLoadAsync0;path=\"Levels/two\";success=O:@ok",
                    "ObjToTextAsset;input=12_result",
                    "TextAssetGetBytes;textAsset=13_output;bytes=O:@bytes",
                    "ResourcesCallFindObjectsOfTypeAll;type=type:UnityEngine.Camera;result=O:@cams")),
                    3);

                Assert.Equal(7, V("coins"));
                Assert.Equal(false, V("hasGems"));
                Assert.Equal("none", V("name"));
                Assert.Equal(-1, V("after"));
                Assert.Equal("hello", V("text"));
                // The folder's assets come as an array of the type asked for, as do all objects of a type, inactive ones too.
                Assert.Equal(2, V("all"));
                Assert.Equal(true, V("ok"));
                // two.txt holds "hi", so its bytes are those two characters.
                Assert.Equal(new byte[] { (byte)'h', (byte)'i' }, V("bytes"));
                Assert.Equal(new[] { hidden }, V("cams"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void InputNodesBranchOnTheKeysAndMouseTheHostReports()
        {
            using Host host = new Host();
            // Wired by hand with N because the branches skip ahead. On each Update from node 10,
            // nodes 11, 13, 15 and 18 test in turn, each false case falling through to the next
            // test, and a print ends each true case. Node 18 has no false case, so a frame with
            // nothing pressed logs nothing.
            Run(host, Body("mouse:Vector3", N(2, "PrintLog", "message=\"ready\""),
                N(10, "OnUnityUpdateScriptEvent", "onEvent=T:11"),
                N(11, "InputGetKeyDownScriptAction", "key=Space", "onTrue=T:12", "onFalse=T:13"),
                N(12, "PrintLog", "message=\"jump\""),
                N(13, "InputGetKeyUpScriptAction", "key=Space", "onTrue=T:14", "onFalse=T:15"),
                N(14, "PrintLog", "message=\"released\""),
                N(15, "InputGetMouseButtonDownScriptAction", "button=Left", "onTrue=T:16", "onFalse=T:18"),
                N(16, "InputGetMousePositionScriptAction", "mousePosition=O:@mouse", "onFinished=T:17"),
                N(17, "PrintLogArg", "message=\"click at {0}\"", "arg=@mouse"),
                N(18, "InputGetKeyScriptAction", "key=LeftShift", "onTrue=T:19"),
                N(19, "PrintLog", "message=\"shift held\"")),
                2);
            Assert.Equal(new[] { "ready" }, host.Log);

            // Down and up count in the frame after the change only; a held key counts every frame.
            EngineHost.SetKey(KeyCode.Space, true);
            // The first of the two frames sees the press and logs "jump". The second sees Space
            // still held but no change, and no node tests a held Space, so nothing more is logged.
            Host.Frames(2);
            EngineHost.SetKey(KeyCode.Space, false);
            // Releasing Space gives "released" in the next frame.
            Host.Frames(1);
            EngineHost.MousePosition = new Vector3(100, 200, 0);
            EngineHost.SetMouseButton(0, true);
            // The left-button press at (100, 200, 0) logs the click with the position that node 16
            // reads.
            Host.Frames(1);
            EngineHost.SetMouseButton(0, false);
            EngineHost.SetKey(KeyCode.LeftShift, true);
            // With the button released and shift held, both frames fall through to node 18 and log
            // "shift held".
            Host.Frames(2);
            Assert.Equal(new[] { "ready", "jump", "released", "click at " + new Vector3(100, 200, 0), "shift held", "shift held" }, host.Log);
        }

        /// <summary>A component of the game that counts the messages sent to it.</summary>
        public class HitCounter : MonoBehaviour
        {
            /// <summary>
            /// The original's count stays at 0, so a message to the copy can be told apart from one
            /// to the original.
            /// </summary>
            public int hits;

            /// <summary>
            /// Private and found by name, so it is reached only through SendMessage.
            /// </summary>
            private void OnHit() { hits++; }
        }

        [Fact]
        public void GameObjectAndObjectNodesFindInstantiateChangeAndDestroy()
        {
            using Host host = new Host();
            // The crate has a box collider, a counter and a child lid with a sphere collider, so a
            // copy of it holds two colliders.
            GameObject crate = new GameObject("crate");
            crate.AddComponent<BoxCollider>();
            HitCounter counter = crate.AddComponent<HitCounter>();
            new GameObject("lid").AddComponent<SphereCollider>().transform.SetParent(crate.transform, false);
            // enemy stays in the scene and is not kept across loads.
            GameObject enemy = new GameObject("enemy") { tag = "Enemy" };

            Material glass = new Material(Shader.Find("Standard")) { name = "glass", color = Color.red };
            Texture2D map = new Texture2D(2, 2) { name = "map" };
            // Node 2 finds the crate, node 3 copies it at (5, 0, 0) into copy, and the later nodes
            // change the copy. Node 11 counts one Rigidbody, the one node 5 added to the copy,
            // because the original has none. Node 19 destroys the original found at node 2. The
            // Object copies at nodes 21 and 22 cover a Material and a Texture2D as well as
            // GameObjects.
            Run(host, Body("copy:GameObject colliders:int enemyActive:bool=true bodies:int enabled:bool=true name:string glass:Material glassCopy:Object map:Texture2D mapCopy:Object",
                Flow("FindGameObject;nameOrPath=\"crate\"",
                "GameObjectInstantiate;prefab=2_result;useCustomPos=true;spawnPos=(5, 0, 0);spawnRot=(0, 0, 0, 1);newObject=O:@copy",
                "ObjectSetName;obj=@copy;objName=\"crate2\"",
                "GameObjectAddComponent;gameObject=@copy;componentType=type:UnityEngine.Rigidbody",
                "GameObjectGetComponents;gameObject=@copy;componentType=type:UnityEngine.Collider;options=CurrentOrChild",
                "ArrayLength;array=6_components;length=O:@colliders",
                "FindGameObjectTag;tagName=\"Enemy\"",
                "GameObjectSetActive;gameObject=8_result;active=false",
                "GameObjectGetActive;gameObject=8_result;active=O:@enemyActive",
                "ObjectFindObjectsOfType;objectType=type:UnityEngine.Rigidbody",
                "ArrayLength;array=11_result;length=O:@bodies",
                "GameObjectSetLayer;gameObject=@copy;layer=4",
                "GameObjectSendMessage;gameObject=@copy;methodName=\"OnHit\";options=DontRequireReceiver",
                "GameObjectGetComponent;gameObject=@copy;componentType=type:UnityEngine.BoxCollider",
                "ComponentSetEnabled;component=15_component;enabled=false",
                "ComponentGetEnabled;component=15_component;enabled=O:@enabled",
                "ObjectDontDestroyOnLoad;target=@copy",
                "ObjectDestroy;obj=2_result",
                "ObjectGetName;obj=@copy;resultName=O:@name",
                "ObjectInstantiate;original=@glass;newObject=O:@glassCopy",
                "ObjectInstantiate;original=@map;newObject=O:@mapCopy")),
                1, ("glass", glass), ("map", map));

            GameObject copy = (GameObject)V("copy");
            Assert.Equal("crate2", V("name"));
            Near(new Vector3(5, 0, 0), copy.transform.position);
            Assert.NotNull(copy.GetComponent<Rigidbody>());
            Assert.Equal(2, V("colliders"));
            Assert.Equal(false, V("enemyActive"));
            Assert.Equal(1, V("bodies"));
            Assert.Equal(4, copy.layer);
            // The message reached the copy's counter only.
            Assert.Equal(1, copy.GetComponent<HitCounter>().hits);
            Assert.Equal(0, counter.hits);
            Assert.Equal(false, V("enabled"));
            Assert.False(copy.GetComponent<BoxCollider>().enabled);
            // Any Object is copied: the copies hold the originals' values and change apart from them.
            Material glassCopy = (Material)V("glassCopy");
            Texture2D mapCopy = (Texture2D)V("mapCopy");
            Assert.Equal("glass(Clone)", glassCopy.name);
            Assert.Equal(Color.red, glassCopy.color);
            glassCopy.color = Color.blue;
            Assert.Equal(Color.red, glass.color);
            Assert.Equal("map(Clone)", mapCopy.name);
            mapCopy.SetPixels(new[] { Color.black, Color.black, Color.black, Color.black });
            Assert.Equal(2, mapCopy.width);
            Assert.Equal(Color.black, mapCopy.GetPixel(1, 1));
            Assert.Equal(Color.white, map.GetPixel(1, 1));
            // The destroy takes effect at the frame's end; the copy kept across loads outlives the scene.
            Assert.True(crate == null);
            // Loading another scene removes what the first scene held, the inactive enemy
            // included, while the copy that node 18 kept across loads stays.
            SceneManager.LoadScene("Other");
            Host.Frames(1);
            Assert.True(copy != null);
            Assert.True(enemy == null);
        }

        [Fact]
        public void DebugNodesLogAtTheirLevelsDrawAndBranchOnTheDebugBuild()
        {
            // Node 8 branches on the debug build: true goes to node 9, whose empty onFinished ends
            // the path, and false goes to node 10. Node 4 logs at Error on purpose, which is why
            // the script runs through Host.Run rather than Run, whose check rejects lines that
            // start with Error.
            string body = Body("", Flow("PrintLog;message=\"info\"",
                "PrintLog;message=\"careful\";logLevel=Warning",
                "PrintLogTwoArg;message=\"{0} and {1}\";arg1=\"left\";arg2=\"right\";logLevel=Error",
                "DebugCallDrawLine;start=(0, 0, 0);end=(1, 1, 1);color=(1, 0, 0, 1);duration=1",
                "DebugCallDrawRay;start=(0, 0, 0);dir=(0, 1, 0)",
                "DebugCallClearDeveloperConsole",
                "DebugIsDebugBuild;onTrue=T:+;onFalse=T:10",
                "PrintLog;message=\"debug build\";onFinished=T:",
                "PrintLog;message=\"release build\""));
            using (Host host = new Host())
            {
                Host.Run(Host.Asset(body));
                Host.Frames(1);
                // Info lines carry no prefix, while warnings and errors are prefixed with their
                // level. The console clear at node 7 leaves the host's earlier lines in place.
                Assert.Equal(new[] { "info", "Warning: careful", "Error: left and right", "debug build" }, host.Log);
            }
            using (Host host = new Host())
            {
                // Set inside the second Host, so this run takes the release branch.
                EngineHost.IsDebugBuild = false;
                Host.Run(Host.Asset(body));
                Host.Frames(1);
                // Only the last line is checked, the one that the branch decides.
                Assert.Equal("release build", host.Log.Last());
            }
        }

        [Fact]
        public void NavMeshAgentNodeAndNavigationMoveTheAgentWithTheFrames()
        {
            using Host host = new Host();
            GameObject walker = Actor("walker");
            UnityEngine.AI.NavMeshAgent agent = walker.AddComponent<UnityEngine.AI.NavMeshAgent>();
            // ActorNavigate holds the flow until the walker reaches (7, 0, 0), so the print at
            // node 5 marks the arrival. Node 4 sets updateUpAxis on the agent found at node 3.
            Run(host, Body("@walker", Flow("ActorNavigate;actor=actor:walker;navPosition=(7, 0, 0)",
                "ActorGetComponent;actor=actor:walker;componentType=type:UnityEngine.AI.NavMeshAgent",
                "CytaZa.Navigation.NavMeshAgentSetUpdateUpAxis;navMeshAgent=3_component;updateUpAxis=true",
                "PrintLog;message=\"arrived\"")),
                60);

            // 3.5 units a second: half way after one second, there after two.
            Assert.InRange(walker.transform.position.x, 3f, 4f);
            Assert.Empty(host.Log);
            Host.Frames(70);
            Assert.Equal(new[] { "arrived" }, host.Log);
            Near(new Vector3(7, 0, 0), walker.transform.position);
            Assert.True(agent.updateUpAxis);
            Assert.False(agent.updatePosition);
        }

        [Fact]
        public void BoundsColorAndRectNodesComputeTheirValues()
        {
            using Host host = new Host();
            // enc is both the input and the output of node 2, so node 3 reads the grown box. Node
            // 5 tests the ray from node 4, read as 4_result, against enc.
            Run(host, Body("enc:Bounds=(0,0,0,1,1,1) size:Vector3 hits:bool dist:float col:Color lerp:Color gray:float linear:Color rect:Rect center:Vector2 " +
                "contains:bool overlaps:bool=true norm:Vector2",
                Flow("BoundsCallEncapsulate0;bounds=@enc;point=(3, 0, 0);result=O:@enc",
                "BoundsGetSize;bounds=@enc;result=O:@size",
                "RectTransformUtilityCallScreenPointToRay;screenPos=(0.5, 0.5)",
                "BoundsCallIntersectRay;bounds=@enc;ray=4_result;result=O:@hits;distance=O:@dist",
                "NewColor;r=1;g=0.5;b=0;a=1;result=O:@col",
                "ColorCallLerp;a=@col;b=(0, 0.5, 1, 1);t=0.25;result=O:@lerp",
                "ColorGetGrayscale;color=@col;result=O:@gray",
                "ColorGetLinear;color=(0.5, 0.5, 0.5, 1);result=O:@linear",
                "RectCallMinMaxRect;left=1;top=2;right=4;bottom=6;result=O:@rect",
                "RectGetCenter;rect=@rect;result=O:@center",
                "RectCallContains0;rect=@rect;point=(2, 3);result=O:@contains",
                "RectCallOverlaps1;rect=@rect;other=(4, 6, 1, 1);allowInverse=false;result=O:@overlaps",
                "RectCallPointToNormalized;rectangle=@rect;point=(2.5, 6);result=O:@norm")),
                1);

            // The expected size is a box from -1 to 1 on each axis stretched out to x 3.
            Near(new Vector3(4, 2, 2), V("size"));
            // Without a camera the screen point is a ray along z from 100 in front of the screen.
            Assert.Equal(true, V("hits"));
            // Starting at z -100, the ray meets the box face at z -1 after 99.
            Assert.Equal(99f, (float)V("dist"), 3);
            // A quarter of the way from (1, 0.5, 0) to (0, 0.5, 1).
            Assert.Equal(new Color(0.75f, 0.5f, 0.25f, 1), V("lerp"));
            // Grayscale weighs red by 0.299, green by 0.587 and blue by 0.114, and blue is 0 here.
            Assert.Equal(0.299f + 0.587f * 0.5f, (float)V("gray"), 4);
            // A gamma value of 0.5 is about 0.214 in linear space.
            Assert.Equal(0.2140f, ((Color)V("linear")).r, 3);
            // MinMaxRect(1, 2, 4, 6) spans x 1 to 4 and y 2 to 6, which is position (1, 2) and
            // size (3, 4).
            Assert.Equal(new Rect(1, 2, 3, 4), V("rect"));
            Near(new Vector2(2.5f, 4), V("center"));
            Assert.Equal(true, V("contains"));
            // Touching edges do not overlap.
            Assert.Equal(false, V("overlaps"));
            // (2.5, 6) is half way across x 1 to 4 and on the top edge of y 2 to 6.
            Near(new Vector2(0.5f, 1), V("norm"));
        }

        [Fact]
        public void NodesWithPortsNamedTypeOrPosKeepThemApartFromTheirClassAndPlaceWhenSaved()
        {
            using Host host = new Host();
            // The script is parsed and saved as in an editor that is not playing.
            EngineHost.IsEditor = true;
            EngineHost.IsPlaying = false;
            // Blocks carry two lines with a shared name. N writes the class as the first type
            // line, ahead of node 2's port named type. Nodes 2 and 3 put their place first in a
            // pos line, and node 3 then gives a port that is also named pos. Node 4 has only the
            // pos port, bound to node 3's result.
            string text = "<script guid=" + Guid.NewGuid() + ">\n" + Body("",
                N(2, "ResourcesCallFindObjectsOfTypeAll", "pos=(300, 100)", "type=type:UnityEngine.Camera", "onFinished=T:3"),
                N(3, "CameraCallWorldToScreenPoint", "pos=(500, 100)", "pos=(1, 2, 3)", "onFinished=T:4"),
                N(4, "CameraCallScreenToWorldPoint", "pos=3_result")) + "\n</script>\n";
            Script script = new Script(false, false, Guid.Empty, "saved", "saved");
            script.Parse(new StringReader(text));
            StringWriter written = new StringWriter();
            // The script is saved and read back, so the checks below look at the reloaded script;
            // the names have to come through the write as well as the first read.
            using (ScriptWriter writer = new ScriptWriter(written)) script.Serialize(writer, true);
            Script again = new Script(false, false, Guid.Empty, "saved", "saved");
            again.Parse(new StringReader(written.ToString()));

            Assert.Empty(host.Log);
            ScriptStage stage = again.GetStage(0);
            Assert.IsType<ResourcesCallFindObjectsOfTypeAll>(stage.FindNode(2));
            // The type input keeps Camera as its value.
            Assert.Equal(typeof(Camera), stage.FindNode(2).FindInputPort("type").GetDefaultValue());
            // The result output's type follows that input as Camera[].
            Assert.Equal(typeof(Camera[]), stage.FindNode(2).FindOutputPort("result", null).OutputType);
            Assert.Equal(new Vector2(300, 100), stage.FindNode(2).Position);
            Assert.Equal(new Vector2(500, 100), stage.FindNode(3).Position);
            Assert.Equal(new Vector3(1, 2, 3), stage.FindNode(3).FindInputPort("pos").GetDefaultValue());
            // Node 4's pos is bound to node 3's output rather than taken as a place.
            Assert.Same(stage.FindNode(3), stage.FindNode(4).FindInputPort("pos").GetBoundPort().ParentNode);
        }
    }
}
