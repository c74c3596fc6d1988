using System;
using System.Collections.Generic;
using System.Linq;
using CytaZa;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The node library (003_Nodes), categories 12 to 28: the Unity nodes, each category through its nodes in a script
    /// run by a ScriptComponent, on objects made in code as a scene holds them and bound through actors or public variables.</summary>
    public class NodesUnityTests
    {
        #region Script building

        /// <summary>A node block: its class (in CytaZa unless a namespace is given), its id and its key=value lines.</summary>
        private static string N(int id, string type, params string[] lines)
        {
            return "{\ntype=" + (type.Contains('.') ? type : "CytaZa." + type) + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        /// <summary>A script body: actors, public library variables ("name:Type=value") and a stage whose entrypoint (id 1) triggers node 2.</summary>
        private static string Body(string[] actors, string[] vars, params string[] nodes)
        {
            string text = string.Concat(actors.Select(a => "<actor name=\"" + a + "\">\n")) + "<library>\n";
            foreach (string v in vars)
            {
                int colon = v.IndexOf(':'), eq = v.IndexOf('=');
                text += "<variable name=\"" + v.Substring(0, colon) + "\" type=" + v.Substring(colon + 1, eq - colon - 1) + " public=1>" + v.Substring(eq + 1) + "</variable>\n";
            }
            return text + "</library>\n<stage index=0 name=\"Main\">\n" + N(1, "StageEntrypointScriptEvent", "onEvent=T:2") + string.Concat(nodes) + "</stage>";
        }

        /// <summary>Puts a ScriptComponent on a new holder with objects given to its public variables (as the inspector does), runs frames
        /// and checks that the script logged no error.</summary>
        private static ScriptComponent Run(Host host, string body, int frames, params (string name, UnityEngine.Object value)[] objects)
        {
            var props = objects.Select(o => new ScriptComponent.SerializedProperty(o.name, o.value)).ToArray();
            ScriptComponent sc = Host.AddHolder<ScriptComponent>(new GameObject("holder"), Host.Asset(body), ("serializedProps", props));
            Host.Frames(frames);
            Assert.DoesNotContain(host.Log, l => l.StartsWith("Error") || l.StartsWith("Exception") || l.Contains("Unable to"));
            return sc;
        }

        /// <summary>A GameObject linked to the scripts as the actor of that name.</summary>
        private static GameObject Actor(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Host.Set(go.AddComponent<ScriptActorLink>(), "actorName", name);
            go.SetActive(true);
            return go;
        }

        private static object Var(ScriptComponent sc, string name)
        {
            return sc.Script.FindVariable(name).GetValue();
        }

        private static void Near(Vector3 expected, object actual, float tolerance = 1e-4f)
        {
            Vector3 v = actual is Vector2 ? (Vector3)(Vector2)actual : (Vector3)actual;
            Assert.True(Vector3.Distance(expected, v) < tolerance, "expected " + expected + ", got " + v);
        }

        #endregion

        [Fact]
        public void TransformNodesMoveFindAndReparentAndTheTweensRunOverFrames()
        {
            using (Host host = new Host())
            {
                GameObject cube = Actor("cube");
                GameObject tip = new GameObject("tip");
                tip.transform.SetParent(cube.transform, false);
                new GameObject("deep").transform.SetParent(tip.transform, false);
                GameObject other = new GameObject("other");
                other.transform.position = new Vector3(0, 5, 0);

                ScriptComponent sc = Run(host, Body(new[] { "cube" }, new[] { "other:UnityEngine.Transform=null", "found:UnityEngine.Transform=null", "world:UnityEngine.Vector3=(0, 0, 0)",
                    "count:System.Int32=0", "fwd:UnityEngine.Vector3=(0, 0, 0)", "root:UnityEngine.Transform=null" },
                    N(2, "ActorTransformScriptAction", "actor=actor:cube", "onFinished=T:3"),
                    N(3, "TransformFindScriptAction", "transform=2_result", "findName=\"deep\"", "result=O:@found", "onFinished=T:4"),
                    N(4, "TransformSetPositionScriptAction", "transform=2_result", "local=true", "setPosition=(1, 2, 3)", "onFinished=T:5"),
                    N(5, "TransformSetParentScriptAction", "transform=2_result", "parent=@other", "worldPositionStays=false", "onFinished=T:6"),
                    N(6, "TransformGetPositionScriptAction", "transform=2_result", "result=O:@world", "onFinished=T:7"),
                    N(7, "TransformGetChildCountScriptAction", "transform=@other", "childCount=O:@count", "onFinished=T:8"),
                    N(8, "TransformSetRotationScriptAction", "transform=@other", "setRotation=(0, 0.7071068, 0, 0.7071068)", "onFinished=T:9"),
                    N(9, "TransformGetForwardScriptAction", "transform=2_result", "forward=O:@fwd", "onFinished=T:10"),
                    N(10, "TransformGetRootScriptAction", "transform=@found", "result=O:@root", "onFinished=T:11"),
                    N(11, "TransformInterpolatePosScriptAction", "transform=2_result", "fromPosition=(0, 0, 0)", "toPosition=(10, 0, 0)", "moveTime=1", "local=true", "onFinished=T:12"),
                    N(12, "PrintLogScriptAction", "message=\"moved\"")),
                    2, ("other", other.transform));

                Assert.Same(tip.transform.GetChild(0), Var(sc, "found"));
                // Set local (1, 2, 3), then moved under "other" (at y 5, keeping the local position): world (1, 7, 3).
                Near(new Vector3(1, 7, 3), Var(sc, "world"));
                Assert.Equal(1, Var(sc, "count"));
                Near(new Vector3(1, 0, 0), Var(sc, "fwd"));
                Assert.Same(other.transform, Var(sc, "root"));
                float x = cube.transform.localPosition.x;
                Assert.InRange(x, 0f, 1f);
                Assert.Empty(host.Log);
                Host.Frames(30);
                Assert.InRange(cube.transform.localPosition.x, x + 4f, 6.5f);
                Host.Frames(40);
                Assert.Equal(new[] { "moved" }, host.Log);
                Near(new Vector3(10, 0, 0), cube.transform.localPosition);
            }
        }
    
        [Fact]
        public void RectTransformNodesAndTheUtilityLayOutUIRectanglesInTheirParent()
        {
            using (Host host = new Host())
            {
                GameObject ui = new GameObject("ui");
                RectTransform root = ui.AddComponent<RectTransform>();
                root.sizeDelta = new Vector2(800, 600);
                root.position = new Vector3(400, 300, 0);
                GameObject panelObject = new GameObject("panel");
                RectTransform panel = panelObject.AddComponent<RectTransform>();
                panel.SetParent(root, false);

                ScriptComponent sc = Run(host, Body(new string[0], new[] { "panel:UnityEngine.RectTransform=null", "rect:UnityEngine.Rect=(0, 0, 0, 0)", "omin:UnityEngine.Vector2=(0, 0)",
                    "corners:UnityEngine.Vector3[]=[]", "anchored:UnityEngine.Vector2=(0, 0)", "inside:System.Boolean=false", "outside:System.Boolean=true", "local:UnityEngine.Vector2=(0, 0)",
                    "pivot:UnityEngine.Vector2=(0, 0)", "flipped:UnityEngine.Vector2=(0, 0)" },
                    N(2, "RectTransformSetAnchorMin", "rectTransform=@panel", "anchorMin=(0, 0)", "onFinished=T:3"),
                    N(3, "RectTransformSetAnchorMax", "rectTransform=@panel", "anchorMax=(1, 0)", "onFinished=T:4"),
                    N(4, "RectTransformSetSizeDelta", "rectTransform=@panel", "sizeDelta=(-20, 100)", "onFinished=T:5"),
                    N(5, "RectTransformSetPivot", "rectTransform=@panel", "pivot=(0.5, 0)", "onFinished=T:6"),
                    N(6, "RectTransformSetAnchoredPosition", "rectTransform=@panel", "anchoredPosition=(0, 10)", "onFinished=T:7"),
                    N(7, "RectTransformGetRect", "rectTransform=@panel", "result=O:@rect", "onFinished=T:8"),
                    N(8, "RectTransformGetOffsetMin", "rectTransform=@panel", "result=O:@omin", "onFinished=T:9"),
                    N(9, "RectTransformCallGetWorldCorners", "rectTransform=@panel", "fourCornersArray=@corners", "resultArray=O:@corners", "onFinished=T:10"),
                    N(10, "RectTransformCallSetInsetAndSizeFromParentEdge", "rectTransform=@panel", "edge=Top", "inset=5", "size=50", "onFinished=T:11"),
                    N(11, "RectTransformGetAnchoredPosition", "rectTransform=@panel", "result=O:@anchored", "onFinished=T:12"),
                    N(12, "RectTransformUtilityCallRectangleContainsScreenPoint", "rect=@panel", "screenPoint=(400, 560)", "result=O:@inside", "onFinished=T:13"),
                    N(13, "RectTransformUtilityCallRectangleContainsScreenPoint", "rect=@panel", "screenPoint=(400, 500)", "result=O:@outside", "onFinished=T:14"),
                    N(14, "RectTransformUtilityCallScreenPointToLocalPointInRectangle", "rect=@panel", "screenPoint=(410, 560)", "localPoint=O:@local", "onFinished=T:15"),
                    N(15, "RectTransformUtilityCallFlipLayoutOnAxis", "rect=@panel", "axis=1", "keepPositioning=false", "recursive=false", "onFinished=T:16"),
                    N(16, "RectTransformGetPivot", "rectTransform=@panel", "result=O:@pivot", "onFinished=T:17"),
                    N(17, "RectTransformGetAnchoredPosition", "rectTransform=@panel", "result=O:@flipped")),
                    2, ("panel", panel));

                // Stretched along the parent's bottom edge: 800 - 20 wide, 100 high, its pivot 10 above the bottom middle.
                Assert.Equal(new Rect(-390, 0, 780, 100), Var(sc, "rect"));
                Near(new Vector2(10, 10), Var(sc, "omin"));
                Vector3[] corners = (Vector3[])Var(sc, "corners");
                Assert.Equal(4, corners.Length);
                Near(new Vector3(10, 10, 0), corners[0]);
                Near(new Vector3(790, 110, 0), corners[2]);
                // Inset 5 from the top with a height of 50: the rect spans y 545..595 on the screen.
                Near(new Vector2(0, -55), Var(sc, "anchored"));
                Assert.Equal(true, Var(sc, "inside"));
                Assert.Equal(false, Var(sc, "outside"));
                Near(new Vector2(10, 15), Var(sc, "local"));
                Near(new Vector2(0.5f, 1f), Var(sc, "pivot"));
                Near(new Vector2(0, 55), Var(sc, "flipped"));
                Near(Vector2.zero, panel.anchorMin);
            }
        }

        [Fact]
        public void RigidbodyNodesKeepWhatIsSetAndForcesChangeTheVelocities()
        {
            using (Host host = new Host())
            {
                GameObject ball = Actor("ball");
                Rigidbody body = ball.AddComponent<Rigidbody>();
                ball.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);

                ScriptComponent sc = Run(host, Body(new[] { "ball" }, new[] { "vel:UnityEngine.Vector3=(0, 0, 0)", "ang:UnityEngine.Vector3=(0, 0, 0)", "com:UnityEngine.Vector3=(0, 0, 0)",
                    "closest:UnityEngine.Vector3=(0, 0, 0)", "mass:System.Single=0", "sleeping:System.Boolean=false", "still:UnityEngine.Vector3=(1, 1, 1)" },
                    N(2, "ActorGetComponentScriptAction", "actor=actor:ball", "componentType=type:UnityEngine.Rigidbody", "onFinished=T:3"),
                    N(3, "RigidbodySetMass", "rigidbody=2_component", "mass=2", "onFinished=T:4"),
                    N(4, "RigidbodySetVelocity", "rigidbody=2_component", "velocity=(1, 2, 3)", "onFinished=T:5"),
                    N(5, "RigidbodyCallAddForce", "rigidbody=2_component", "force=(0, 10, 0)", "mode=Impulse", "onFinished=T:6"),
                    N(6, "RigidbodyGetVelocity", "rigidbody=2_component", "result=O:@vel", "onFinished=T:7"),
                    N(7, "RigidbodyCallAddTorque", "rigidbody=2_component", "torque=(0, 1, 0)", "mode=VelocityChange", "onFinished=T:8"),
                    N(8, "RigidbodyGetAngularVelocity", "rigidbody=2_component", "result=O:@ang", "onFinished=T:9"),
                    N(9, "RigidbodyCallMovePosition", "rigidbody=2_component", "pos=(4, 0, 0)", "onFinished=T:10"),
                    N(10, "RigidbodySetCenterOfMass", "rigidbody=2_component", "centerOfMass=(0, 1, 0)", "onFinished=T:11"),
                    N(11, "RigidbodyGetWorldCenterOfMass", "rigidbody=2_component", "result=O:@com", "onFinished=T:12"),
                    N(12, "RigidbodyCallClosestPointOnBounds", "rigidbody=2_component", "pos=(10, 0, 0)", "result=O:@closest", "onFinished=T:13"),
                    N(13, "RigidbodyCallSetDensity", "rigidbody=2_component", "density=0.5", "onFinished=T:14"),
                    N(14, "RigidbodyGetMass", "rigidbody=2_component", "result=O:@mass", "onFinished=T:15"),
                    N(15, "RigidbodySetIsKinematic", "rigidbody=2_component", "isKinematic=true", "onFinished=T:16"),
                    N(16, "RigidbodyCallAddExplosionForce0", "rigidbody=2_component", "explosionForce=100", "explosionPosition=(0, 0, 0)", "explosionRadius=10", "mode=Impulse", "onFinished=T:17"),
                    N(17, "RigidbodyCallSleep", "rigidbody=2_component", "onFinished=T:18"),
                    N(18, "RigidbodyCallIsSleeping", "rigidbody=2_component", "result=O:@sleeping", "onFinished=T:19"),
                    N(19, "RigidbodyGetVelocity", "rigidbody=2_component", "result=O:@still")),
                    2);

                // An impulse of 10 up on a mass of 2 adds 5 to the velocity that was set.
                Near(new Vector3(1, 7, 3), Var(sc, "vel"));
                Near(new Vector3(0, 1, 0), Var(sc, "ang"));
                Near(new Vector3(4, 0, 0), ball.transform.position);
                Near(new Vector3(4, 1, 0), Var(sc, "com"));
                Near(new Vector3(5, 0, 0), Var(sc, "closest"));
                // Density 0.5 over the 2 x 2 x 2 box collider.
                Assert.Equal(4f, Var(sc, "mass"));
                Assert.True(body.isKinematic);
                Assert.Equal(true, Var(sc, "sleeping"));
                Near(Vector3.zero, Var(sc, "still"));
                Near(Vector3.zero, body.velocity);
            }
        }

        [Fact]
        public void ColliderShapesAnswerTheRaycastsAndTheHitGettersReadWhatWasHit()
        {
            using (Host host = new Host())
            {
                GameObject truck = new GameObject("truck");
                truck.transform.position = new Vector3(0, 0, 10);
                truck.AddComponent<Rigidbody>();
                GameObject wallObject = new GameObject("wall");
                wallObject.transform.SetParent(truck.transform, false);
                wallObject.transform.localPosition = new Vector3(0, 1, 0);
                BoxCollider wall = wallObject.AddComponent<BoxCollider>();

                GameObject floorObject = new GameObject("floor");
                Mesh quad = new Mesh();
                quad.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, 5) };
                quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
                quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
                floorObject.AddComponent<MeshCollider>().sharedMesh = quad;

                GameObject camObject = new GameObject("cam");
                camObject.transform.position = new Vector3(0, 10, 0);
                camObject.transform.rotation = Quaternion.Euler(90, 0, 0);
                Camera cam = camObject.AddComponent<Camera>();
                cam.orthographic = true;

                GameObject pillObject = new GameObject("pill");
                pillObject.transform.position = new Vector3(20, 0, 0);
                CapsuleCollider pill = pillObject.AddComponent<CapsuleCollider>();

                GameObject crate2d = new GameObject("crate2d");
                crate2d.transform.position = new Vector3(5, 0, 0);
                crate2d.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
                Rigidbody2D body2d = crate2d.AddComponent<Rigidbody2D>();

                ScriptComponent sc = Run(host, Body(new string[0], new[] { "wall:UnityEngine.BoxCollider=null", "cam:UnityEngine.Camera=null", "pill:UnityEngine.CapsuleCollider=null",
                    "d:System.Single=0", "p:UnityEngine.Vector3=(0, 0, 0)", "t:UnityEngine.Transform=null", "tri:System.Int32=-1", "uv:UnityEngine.Vector2=(0, 0)", "hitCollider:UnityEngine.Collider=null",
                    "bounds:UnityEngine.Bounds=(0, 0, 0, 0, 0, 0)", "hit2:UnityEngine.RaycastHit2D=null", "frac:System.Single=0", "n2:UnityEngine.Vector2=(0, 0)", "rb2:UnityEngine.Rigidbody2D=null" },
                    N(2, "BoxColliderSetSize", "boxCollider=@wall", "size=(4, 4, 2)", "onFinished=T:3"),
                    N(3, "PhysicsRaycastScriptAction", "origin=(0, 1, 0)", "direction=(0, 0, 1)", "distance=100", "layerMask=-1", "hitDistance=O:@d", "hitPoint=O:@p", "hitTransform=O:@t", "onTrue=T:4", "onFalse=T:99"),
                    N(4, "CameraCallViewportPointToRay", "camera=@cam", "pos=(0.6, 0.5, 0)", "onFinished=T:5"),
                    N(5, "PhysicsRaycastScriptAction3", "ray=4_result", "distance=100", "layerMask=-1", "onTrue=T:6", "onFalse=T:99"),
                    N(6, "RaycastHitGetTriangleIndex", "raycastHit=5_hitInfo", "result=O:@tri", "onFinished=T:7"),
                    N(7, "RaycastHitGetTextureCoord", "raycastHit=5_hitInfo", "result=O:@uv", "onFinished=T:8"),
                    N(8, "RaycastHitGetCollider", "raycastHit=5_hitInfo", "result=O:@hitCollider", "onFinished=T:9"),
                    N(9, "CapsuleColliderSetHeight", "capsuleCollider=@pill", "height=6", "onFinished=T:10"),
                    N(10, "ColliderGetBounds", "collider=@pill", "result=O:@bounds", "onFinished=T:11"),
                    N(11, "ColliderCallRaycast", "collider=@pill", "ray=4_result", "distance=100", "onTrue=T:99", "onFalse=T:12"),
                    N(12, "PhysicsRaycast2DScriptAction2", "origin=(0, 0)", "direction=(1, 0)", "distance=10", "layerMask=-1", "hitInfo=O:@hit2", "onTrue=T:13", "onFalse=T:99"),
                    N(13, "RaycastHit2DGetFraction", "raycastHit2D=@hit2", "result=O:@frac", "onFinished=T:14"),
                    N(14, "RaycastHit2DGetNormal", "raycastHit2D=@hit2", "result=O:@n2", "onFinished=T:15"),
                    N(15, "RaycastHit2DGetRigidbody", "raycastHit2D=@hit2", "result=O:@rb2", "onFinished=T:16"),
                    N(16, "PhysicsRaycastScriptAction", "origin=(0, 1, 0)", "direction=(0, 0, 1)", "distance=5", "layerMask=-1", "onTrue=T:99", "onFalse=T:17"),
                    N(17, "PrintLogScriptAction", "message=\"done\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\"")),
                    2, ("wall", wall), ("cam", cam), ("pill", pill));

                Assert.Equal(new[] { "done" }, host.Log);
                // The 4 x 4 x 2 box at z 10 is met at z 9; the hit reports the rigidbody's transform.
                Assert.Equal(9f, (float)Var(sc, "d"), 4);
                Near(new Vector3(0, 1, 9), Var(sc, "p"));
                Assert.Same(truck.transform, Var(sc, "t"));
                // The orthographic camera looks down; 0.6 across its view is 0.2 * 5 * aspect right of the middle, over the floor's first triangle.
                float x = 0.2f * 5f * 1920f / 1080f;
                Assert.Equal(0, Var(sc, "tri"));
                Near(new Vector2((x + 5f) / 10f, 0.5f), Var(sc, "uv"));
                Assert.Same(floorObject.GetComponent<MeshCollider>(), Var(sc, "hitCollider"));
                Bounds b = (Bounds)Var(sc, "bounds");
                Near(new Vector3(20, 0, 0), b.center);
                Near(new Vector3(1, 6, 1), b.size);
                Assert.Equal(0.4f, (float)Var(sc, "frac"), 4);
                Near(new Vector2(-1, 0), Var(sc, "n2"));
                Assert.Same(body2d, Var(sc, "rb2"));
            }
        }

        [Fact]
        public void CollisionEventsHandTheirContactsToTheCollisionAndContactGetters()
        {
            using (Host host = new Host())
            {
                GameObject player = new GameObject("player");
                SphereCollider own = player.AddComponent<SphereCollider>();
                GameObject rock = new GameObject("rock");
                Rigidbody rockBody = rock.AddComponent<Rigidbody>();
                SphereCollider rockCollider = rock.AddComponent<SphereCollider>();
                GameObject tile = new GameObject("tile");
                BoxCollider2D tileCollider = tile.AddComponent<BoxCollider2D>();
                CircleCollider2D own2d = player.AddComponent<CircleCollider2D>();

                string body = Body(new string[0], new[] { "rel:UnityEngine.Vector3=(0, 0, 0)", "hitBody:UnityEngine.Rigidbody=null", "hitObject:UnityEngine.GameObject=null",
                    "point:UnityEngine.Vector3=(0, 0, 0)", "normal:UnityEngine.Vector3=(0, 0, 0)", "other:UnityEngine.Collider=null", "point2:UnityEngine.Vector2=(0, 0)",
                    "other2:UnityEngine.Collider2D=null", "tf2:UnityEngine.Transform=null", "rel2:UnityEngine.Vector2=(0, 0)" },
                    N(2, "PrintLogScriptAction", "message=\"ready\""),
                    N(10, "OnUnityCollisionEnterScriptEvent", "onEvent=T:11"),
                    N(11, "CollisionGetRelativeVelocity", "collision=10_collision", "result=O:@rel", "onFinished=T:12"),
                    N(12, "CollisionGetRigidbody", "collision=10_collision", "result=O:@hitBody", "onFinished=T:13"),
                    N(13, "CollisionGetGameObject", "collision=10_collision", "result=O:@hitObject", "onFinished=T:14"),
                    N(14, "CollisionGetContacts", "collision=10_collision", "onFinished=T:15"),
                    N(15, "ArrayGetItemScriptAction", "array=14_result", "index=1", "onFinished=T:16"),
                    N(16, "ContactPointGetPoint", "contactPoint=15_item", "result=O:@point", "onFinished=T:17"),
                    N(17, "ContactPointGetNormal", "contactPoint=15_item", "result=O:@normal", "onFinished=T:18"),
                    N(18, "ContactPointGetOtherCollider", "contactPoint=15_item", "result=O:@other"),
                    N(20, "OnUnityCollisionEnter2DScriptEvent", "onEvent=T:21"),
                    N(21, "Collision2DGetContacts", "collision2D=20_collision", "onFinished=T:22"),
                    N(22, "ArrayGetItemScriptAction", "array=21_result", "index=0", "onFinished=T:23"),
                    N(23, "ContactPoint2DGetPoint", "contactPoint2D=22_item", "result=O:@point2", "onFinished=T:24"),
                    N(24, "ContactPoint2DGetOtherCollider", "contactPoint2D=22_item", "result=O:@other2", "onFinished=T:25"),
                    N(25, "Collision2DGetTransform", "collision2D=20_collision", "result=O:@tf2", "onFinished=T:26"),
                    N(26, "Collision2DGetRelativeVelocity", "collision2D=20_collision", "result=O:@rel2"));
                ScriptComponent sc = Host.AddHolder<ScriptComponent>(player, Host.Asset(body));
                Host.Frames(1);
                Assert.Equal(new[] { "ready" }, host.Log);

                // The physics engine's part: the rock hits the player with two contacts, then a 2D tile does.
                player.SendMessage("OnCollisionEnter", new Collision(rockCollider, new Vector3(0, -3, 0), new[] {
                    new ContactPoint(new Vector3(0, 0.5f, 0), Vector3.up, own, rockCollider),
                    new ContactPoint(new Vector3(0.1f, 0.5f, 0), new Vector3(0, 0.8f, 0.6f), own, rockCollider) }));
                player.SendMessage("OnCollisionEnter2D", new Collision2D(tileCollider, own2d, new Vector2(2, 0), new[] {
                    new ContactPoint2D(new Vector2(0.5f, 0), Vector2.left, own2d, tileCollider) }));
                Host.Frames(1);

                Near(new Vector3(0, -3, 0), Var(sc, "rel"));
                Assert.Same(rockBody, Var(sc, "hitBody"));
                Assert.Same(rock, Var(sc, "hitObject"));
                Near(new Vector3(0.1f, 0.5f, 0), Var(sc, "point"));
                Near(new Vector3(0, 0.8f, 0.6f), Var(sc, "normal"));
                Assert.Same(rockCollider, Var(sc, "other"));
                Near(new Vector2(0.5f, 0), Var(sc, "point2"));
                Assert.Same(tileCollider, Var(sc, "other2"));
                Assert.Same(tile.transform, Var(sc, "tf2"));
                Near(new Vector2(2, 0), Var(sc, "rel2"));
            }
        }

        [Fact]
        public void ParticleSystemNodesSetTheModulesEmitAndPlayUntilTheDurationEnds()
        {
            using (Host host = new Host())
            {
                GameObject sparks = Actor("sparks");
                ParticleSystem system = sparks.AddComponent<ParticleSystem>();
                GameObject embers = new GameObject("embers");
                embers.transform.SetParent(sparks.transform, false);
                ParticleSystem child = embers.AddComponent<ParticleSystem>();

                ScriptComponent sc = Run(host, Body(new[] { "sparks" }, new[] { "rate:System.Single=0", "count:System.Int32=0", "playing:System.Boolean=false", "color:UnityEngine.Color=(0, 0, 0, 0)",
                    "stopped:System.Boolean=false", "left:System.Int32=-1" },
                    N(2, "ActorGetComponentScriptAction", "actor=actor:sparks", "componentType=type:UnityEngine.ParticleSystem", "onFinished=T:3"),
                    N(3, "ParticleSystemSetLoop", "particleSystem=2_component", "loop=false", "onFinished=T:4"),
                    N(4, "ParticleSystemSetEmissionRate", "particleSystem=2_component", "emissionRate=25", "onFinished=T:5"),
                    N(5, "ParticleSystemGetEmissionRate", "particleSystem=2_component", "result=O:@rate", "onFinished=T:6"),
                    N(6, "ParticleSystemSetStartLifetime", "particleSystem=2_component", "startLifetime=0.5", "onFinished=T:7"),
                    N(7, "ParticleSystemCallEmit0", "particleSystem=2_component", "count=3", "onFinished=T:8"),
                    N(8, "ParticleSystemGetParticleCount", "particleSystem=2_component", "result=O:@count", "onFinished=T:9"),
                    N(9, "ParticleSystemCallPlay1", "particleSystem=2_component", "withChildren=true", "onFinished=T:10"),
                    N(10, "ParticleSystemGetIsPlaying", "particleSystem=2_component", "result=O:@playing", "onFinished=T:11"),
                    N(11, "ParticleSystemSetStartColor", "particleSystem=2_component", "startColor=(1, 0, 0, 1)", "onFinished=T:12"),
                    N(12, "ParticleSystemGetStartColor", "particleSystem=2_component", "result=O:@color", "onFinished=T:13"),
                    N(13, "PauseScriptAction", "pauseTime=5.5", "onFinished=T:14"),
                    N(14, "ParticleSystemGetIsStopped", "particleSystem=2_component", "result=O:@stopped", "onFinished=T:15"),
                    N(15, "ParticleSystemGetParticleCount", "particleSystem=2_component", "result=O:@left")),
                    2);

                // The rate set is the rate read back.
                Assert.Equal(25f, Var(sc, "rate"));
                Assert.Equal(3, Var(sc, "count"));
                Assert.Equal(true, Var(sc, "playing"));
                Assert.True(child.isPlaying);
                Assert.Equal(new Color(1, 0, 0, 1), Var(sc, "color"));
                Host.Frames(60);
                Assert.InRange(system.time, 0.9f, 1.1f);
                Assert.Equal(0, system.particleCount);
                // The system does not loop: it stops at its duration (5 s) and the script reads it stopped.
                Host.Frames(300);
                Assert.Equal(true, Var(sc, "stopped"));
                Assert.Equal(0, Var(sc, "left"));
            }
        }

        [Fact]
        public void RendererNodesGiveTheirOwnMaterialCopiesAndKeepColoursMeshesSpritesAndTextures()
        {
            using (Host host = new Host())
            {
                Material wood = new Material(new Shader("Standard")) { name = "Wood" };
                wood.color = Color.white;
                GameObject crate = Actor("crate");
                crate.transform.position = new Vector3(3, 0, 0);
                crate.AddComponent<MeshRenderer>().sharedMaterial = wood;
                Mesh cube = new Mesh();
                cube.vertices = new[] { new Vector3(-1, -1, -1), new Vector3(1, 1, 1) };
                MeshFilter filter = crate.AddComponent<MeshFilter>();
                filter.sharedMesh = cube;
                SpriteRenderer icon = new GameObject("icon").AddComponent<SpriteRenderer>();
                CanvasRenderer panel = new GameObject("panel").AddComponent<CanvasRenderer>();
                Texture tex = new Texture { name = "grain" };
                Sprite sprite = new Sprite { name = "star" };

                ScriptComponent sc = Run(host, Body(new[] { "crate" }, new[] { "wood:UnityEngine.Material=null", "tex:UnityEngine.Texture=null", "filter:UnityEngine.MeshFilter=null",
                    "icon:UnityEngine.SpriteRenderer=null", "panel:UnityEngine.CanvasRenderer=null", "sprite:UnityEngine.Sprite=null", "mat:UnityEngine.Material=null",
                    "col:UnityEngine.Color=(0, 0, 0, 0)", "shared:UnityEngine.Material=null", "bounds:UnityEngine.Bounds=(0, 0, 0, 0, 0, 0)", "mesh:UnityEngine.Mesh=null",
                    "cr:UnityEngine.Color=(0, 0, 0, 0)", "tex2:UnityEngine.Texture=null", "scale:UnityEngine.Vector2=(0, 0)" },
                    N(2, "ActorGetComponentScriptAction", "actor=actor:crate", "componentType=type:UnityEngine.MeshRenderer", "onFinished=T:3"),
                    N(3, "RendererGetMaterialScriptAction", "renderer=2_component", "material=O:@mat", "onFinished=T:4"),
                    N(4, "MaterialCallSetColor", "material=@mat", "propertyName=\"_Color\"", "color=(1, 0, 0, 1)", "onFinished=T:5"),
                    N(5, "MaterialSetMainTexture", "material=@mat", "mainTexture=@tex", "onFinished=T:6"),
                    N(6, "MaterialSetMainTextureScale", "material=@mat", "mainTextureScale=(2, 3)", "onFinished=T:7"),
                    N(7, "MaterialCallEnableKeyword", "material=@mat", "keyword=\"_EMISSION\"", "onFinished=T:8"),
                    N(8, "MaterialCallLerp", "material=@mat", "start=@wood", "end=@mat", "t=0.5", "onFinished=T:9"),
                    N(9, "MaterialGetColor", "material=@mat", "result=O:@col", "onFinished=T:10"),
                    N(10, "RendererGetSharedMaterialScriptAction", "renderer=2_component", "sharedMaterial=O:@shared", "onFinished=T:11"),
                    N(11, "RendererBoundsScriptAction", "renderer=2_component", "result=O:@bounds", "onFinished=T:12"),
                    N(12, "MeshRendererGetSharedMeshScriptAction", "meshFilter=@filter", "sharedMesh=O:@mesh", "onFinished=T:13"),
                    N(13, "SpriteRendererSetColorScriptAction", "spriteRenderer=@icon", "color=(0, 1, 0, 0.5)", "onFinished=T:14"),
                    N(14, "SpriteRendererSetSpriteScriptAction", "spriteRenderer=@icon", "sprite=@sprite", "onFinished=T:15"),
                    N(15, "CanvasRendererCallSetColor", "canvasRenderer=@panel", "color=(0.2, 0.4, 0.6, 1)", "onFinished=T:16"),
                    N(16, "CanvasRendererCallSetAlpha", "canvasRenderer=@panel", "alpha=0.25", "onFinished=T:17"),
                    N(17, "CanvasRendererCallGetColor", "canvasRenderer=@panel", "result=O:@cr", "onFinished=T:18"),
                    N(18, "MaterialCallGetTexture0", "material=@mat", "propertyName=\"_MainTex\"", "result=O:@tex2", "onFinished=T:19"),
                    N(19, "MaterialCallGetTextureScale", "material=@mat", "propertyName=\"_MainTex\"", "result=O:@scale")),
                    2, ("wood", wood), ("tex", tex), ("filter", filter), ("icon", icon), ("panel", panel), ("sprite", sprite));

                // The renderer's own copy took the changes; the shared asset did not.
                Material mat = (Material)Var(sc, "mat");
                Assert.NotSame(wood, mat);
                Assert.Equal("Wood (Instance)", mat.name);
                Assert.Same(mat, Var(sc, "shared"));
                Assert.Equal(Color.white, wood.color);
                Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Var(sc, "col"));
                Assert.True(mat.IsKeywordEnabled("_EMISSION"));
                Assert.Same(tex, Var(sc, "tex2"));
                Near(new Vector2(2, 3), Var(sc, "scale"));
                Bounds b = (Bounds)Var(sc, "bounds");
                Near(new Vector3(3, 0, 0), b.center);
                Near(new Vector3(2, 2, 2), b.size);
                Assert.Same(cube, Var(sc, "mesh"));
                Assert.Equal(new Color(0, 1, 0, 0.5f), icon.color);
                Assert.Same(sprite, icon.sprite);
                Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.25f), Var(sc, "cr"));
            }
        }

        [Fact]
        public void AudioNodesSetTheSourceAndItsTimeRunsWithThePitchUntilTheClipEnds()
        {
            using (Host host = new Host())
            {
                GameObject speaker = Actor("speaker");
                AudioSource source = speaker.AddComponent<AudioSource>();
                AudioClip clip = AudioClip.Create("beep", 44100, 2, 44100, false);

                ScriptComponent sc = Run(host, Body(new[] { "speaker" }, new[] { "clip:UnityEngine.AudioClip=null", "len:System.Single=0", "channels:System.Int32=0", "oneShot:System.Single=0",
                    "time:System.Single=0", "playing:System.Boolean=false", "vol:System.Single=0" },
                    N(2, "ActorGetComponentScriptAction", "actor=actor:speaker", "componentType=type:UnityEngine.AudioSource", "onFinished=T:3"),
                    N(3, "CytaZa.Audio.AudioSourceSetClip", "audioSource=2_component", "clip=@clip", "onFinished=T:4"),
                    N(4, "CytaZa.Audio.AudioSourceSetVolume", "audioSource=2_component", "volume=0.5", "onFinished=T:5"),
                    N(5, "CytaZa.Audio.AudioSourceSetPitch", "audioSource=2_component", "pitch=2", "onFinished=T:6"),
                    N(6, "AudioClipGetLength", "audioClip=@clip", "result=O:@len", "onFinished=T:7"),
                    N(7, "AudioClipGetChannels", "audioClip=@clip", "result=O:@channels", "onFinished=T:8"),
                    N(8, "CytaZa.Audio.PlayClipAtPointScriptAction", "clip=@clip", "volume=0.8", "playPosition=(1, 2, 3)", "clipLength=O:@oneShot", "onFinished=T:9"),
                    N(9, "CytaZa.Audio.AudioSourceGetVolume", "audioSource=2_component", "result=O:@vol", "onFinished=T:10"),
                    N(10, "PauseScriptAction", "pauseTime=0.1", "onFinished=T:11"),
                    N(11, "CytaZa.Audio.AudioSourceSetTime", "audioSource=2_component", "time=0.5", "onFinished=T:12"),
                    N(12, "PauseScriptAction", "pauseTime=0.1", "onFinished=T:13"),
                    N(13, "CytaZa.Audio.AudioSourceGetTime", "audioSource=2_component", "result=O:@time", "onFinished=T:14"),
                    N(14, "CytaZa.Audio.AudioSourceGetIsPlaying", "audioSource=2_component", "result=O:@playing")),
                    1, ("clip", clip));

                Assert.Same(clip, source.clip);
                Assert.Equal(2f, source.pitch);
                Assert.Equal(1f, Var(sc, "len"));
                Assert.Equal(2, Var(sc, "channels"));
                Assert.Equal(0.5f, Var(sc, "vol"));
                Assert.Equal(1f, Var(sc, "oneShot"));
                AudioSource oneShot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
                Assert.True(oneShot.isPlaying);
                Near(new Vector3(1, 2, 3), oneShot.transform.position);
                Assert.Equal(0.8f, oneShot.volume);

                // The game starts the source; the script moves it to 0.5 s and reads it 0.1 s later at pitch 2.
                source.Play();
                Host.Frames(14);
                Assert.InRange((float)Var(sc, "time"), 0.65f, 0.75f);
                Assert.Equal(true, Var(sc, "playing"));
                Host.Frames(20);
                Assert.False(source.isPlaying);
                Host.Frames(30);
                Assert.Null(GameObject.Find("One shot audio"));
            }
        }

        [Fact]
        public void AnimationNodesPlayAndQueueClipsAndAnimatorNodesSetParametersAndWaitForAState()
        {
            using (Host host = new Host())
            {
                GameObject hero = Actor("hero");
                Animation animation = hero.AddComponent<Animation>();
                animation.AddClip(new AnimationClip { name = "walk", length = 1f, wrapMode = WrapMode.Loop }, "walk");
                AnimationClip jump = new AnimationClip { name = "jump", length = 0.5f, wrapMode = WrapMode.Once };
                Animator animator = hero.AddComponent<Animator>();

                ScriptComponent sc = Run(host, Body(new[] { "hero" }, new[] { "jump:UnityEngine.AnimationClip=null", "played:System.Boolean=false", "clips:System.Int32=0",
                    "eval:System.Single=0", "speed:System.Single=0", "trigger:System.Boolean=false" },
                    N(2, "ActorGetComponentScriptAction", "actor=actor:hero", "componentType=type:UnityEngine.Animation", "onFinished=T:3"),
                    N(3, "AnimationCallAddClip0", "animation=2_component", "clip=@jump", "newName=\"jump\"", "onFinished=T:4"),
                    N(4, "AnimationCallPlay1", "animation=2_component", "animationName=\"jump\"", "mode=StopSameLayer", "result=O:@played", "onFinished=T:5"),
                    N(5, "AnimationCallPlayQueued", "animation=2_component", "animationName=\"walk\"", "queue=CompleteOthers", "mode=StopSameLayer", "onFinished=T:6"),
                    N(6, "AnimationCallGetClipCount", "animation=2_component", "result=O:@clips", "onFinished=T:7"),
                    N(7, "AnimationCurveEvaluateScriptAction", "time=0.25", "result=O:@eval", "onFinished=T:8"),
                    N(8, "ActorAnimatorScriptAction", "actor=actor:hero", "onFinished=T:9"),
                    N(9, "AnimatorSetFloatParamScriptAction", "animator=8_result", "paramName=\"Speed\"", "paramValue=2.5", "onFinished=T:10"),
                    N(10, "AnimatorTriggerScriptAction", "animator=8_result", "triggerName=\"Jump\"", "onFinished=T:11"),
                    N(11, "AnimatorGetFloatParamScriptAction", "animator=8_result", "paramName=\"Speed\"", "paramValue=O:@speed", "onFinished=T:12"),
                    N(12, "AnimatorGetBoolParamScriptAction", "animator=8_result", "paramName=\"Jump\"", "paramValue=O:@trigger", "onFinished=T:13"),
                    N(13, "AnimatorWaitForStateScriptAction", "animator=8_result", "layer=0", "stateName=\"Land\"", "onFinished=T:14"),
                    N(14, "PrintLogScriptAction", "message=\"landed\"")),
                    2, ("jump", jump));

                Assert.Equal(true, Var(sc, "played"));
                Assert.True(animation.IsPlaying("jump"));
                Assert.False(animation.IsPlaying("walk"));
                // walk, jump and the queued copy of walk.
                Assert.Equal(3, Var(sc, "clips"));
                Assert.Equal(0.25f, (float)Var(sc, "eval"), 4);
                Assert.Equal(2.5f, Var(sc, "speed"));
                Assert.Equal(true, Var(sc, "trigger"));

                // The jump ends after 0.5 s and the queued walk takes over.
                Host.Frames(40);
                Assert.False(animation.IsPlaying("jump"));
                Assert.True(animation.isPlaying);
                Assert.Empty(host.Log);
                animator.Play("Land", 0);
                Host.Frames(1);
                Assert.Equal(new[] { "landed" }, host.Log);
            }
        }
}
}
