/*
 * Runs the game's components and script nodes inside a Host that steps frames, then checks what
 * they leave behind: materials and shader values, transforms, screen size, the log and sent
 * analytics. Each test opens a Host in a using block, builds GameObjects or script text with the
 * helpers, advances frames with Host.Frames or Press, and then asserts. Scripts are text: Node
 * writes one node block, and Script wraps the nodes in a library and a Main stage whose entrypoint
 * fires node 2. Nodes chain through their onFinished, onEvent, onTrue or onFalse links. Some tests
 * set static engine values such as the platform, the graphics memory or the operating system, and
 * restore them in finally blocks where later tests depend on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Analytics;
using CytaZa;
using com.galdevel.urlschemeplugin;
using ThinkAndFeel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

namespace Tests
{
    /// <summary>The game's own scripts and effects (012): each component on GameObjects, each node in a script, frames run by the stand-in.</summary>
    public class GameTests
    {
        #region Helpers.
        /// <summary>
        /// Builds one node block in the script text format: braces around type, id and one
        /// key=value line per extra argument. For example, Node("A", 4, "x=1") gives
        /// "{\ntype=A\nid=4\nx=1\n}\n".
        /// </summary>
        private static string Node(string type, ulong id, params string[] lines)
        {
            // Extra lines are joined with newlines, so with no extra lines the block still has an
            // empty line before the closing brace.
            return "{\ntype=" + type + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        /// <summary>
        /// Builds a print-log node. The arg is the name of another node's result, such as
        /// "2_result", and its value fills {0} in the message. The next argument is the id that
        /// onFinished triggers, and an empty next leaves the flow ending there.
        /// </summary>
        private static string Log(ulong id, string message, string arg = null, string next = "")
        {
            // A null arg is written as the literal text null, so a log with no argument prints its
            // message unchanged.
            return Node("CytaZa.PrintLogArgScriptAction", id, "message=\"" + message + "\"", "arg=" + (arg ?? "null"), "onFinished=T:" + next);
        }

        /// <summary>A script: its entrypoint triggers node 2; objects are library variables set by the holder as a scene would (obj:n).</summary>
        private static ScriptComponent Script(string nodes, params (string name, Object value)[] objects)
        {
            // Each variable is declared public with a null value and the runtime type name of the
            // object it will hold. The holder fills in the real values below, so Script only
            // accepts non-null objects; a null value would throw on GetType.
            string library = "<library>\n" + string.Concat(objects.Select(o => "<variable name=\"" + o.name + "\" type=" + o.value.GetType().FullName + " public=1>null</variable>\n")) + "</library>\n";
            // The entrypoint is always node 1 and always triggers node 2, so every script passed
            // in must contain a node with id 2.
            string body = library + "<stage index=0 name=\"Main\">\n" + Node("CytaZa.StageEntrypointScriptEvent", 1, "onEvent=T:2") + nodes + "</stage>\n";
            // The properties pair each variable name with "obj:" and its index in
            // serializedObjects. The order of the two arrays must therefore match, and it does
            // because both are projected from the same objects sequence.
            return Host.AddHolder<ScriptComponent>(new GameObject("holder"), Host.Asset(body),
                ("serializedObjects", objects.Select(o => o.value).ToArray()),
                ("serializedProps", objects.Select((o, i) => new ScriptComponent.SerializedProperty(o.name, "obj:" + i)).ToArray()));
        }


        /// <summary>
        /// Reads a field, public or private, by reflection so a test can check internal state.
        /// GetField returns null for a wrong name, and the call on it then throws, failing the test
        /// at that line.
        /// </summary>
        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// The MainCamera tag is what lets Camera.main, and the effects that look for it, find this
        /// camera.
        /// </summary>
        private static Camera MainCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// Holds the key down for one frame and releases it for one more, so every Press advances
        /// two frames and code that reads a key-down event sees it exactly once.
        /// </summary>
        private static void Press(KeyCode key)
        {
            EngineHost.SetKey(key, true);
            Host.Frames(1);
            EngineHost.SetKey(key, false);
            Host.Frames(1);
        }
        #endregion

        #region Screen effects.
        /// <summary>
        /// Chains two fade nodes. Node 2 fades in to opaque red and blocks, then triggers both the
        /// "faded" log and node 4, which fades back out from a captured frame.
        /// </summary>
        [Fact]
        public void FadeScreenNodeFadesToAColourWaitingThenFromACapturedFrame()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Host.Add<EffectsConsole>(cam.gameObject);
                Script(Node("EffectsFadeNode", 2, "blocking=true", "fadeIn=true", "fadeLength=0.5", "fadeToColor=true", "color=(1, 0, 0, 1)", "onFinished=T:3,4")
                    + Log(3, "faded") + Node("EffectsFadeNode", 4, "fadeIn=false", "capture=true", "fadeLength=0.5", "onFinished=T:5") + Log(5, "back"));
                Host.Frames(1);
                // The console adds the EffectsFade component to the camera on the node's request,
                // so it is fetched only after the first frame.
                EffectsFade fade = cam.GetComponent<EffectsFade>();
                Material m = fade.materialReference;
                Assert.Equal(1f, m.GetFloat("_IsFadeColor"));
                Assert.Equal(Color.red, m.GetColor("_FadeColor"));

                // The console enables the fade from the next frame; the alpha climbs over the half second, then the flow goes on.
                Host.Frames(16);
                // At 60 frames a second, 16 frames are about 0.27 s. That is roughly half of the
                // 0.5 s fade, so alpha sits near 0.5.
                Assert.InRange(m.GetFloat("_Alpha"), 0.45f, 0.55f);
                Assert.True(fade.enabled);
                // The blocking fade holds the flow, so neither log node has run halfway through.
                Assert.Empty(host.Log);
                Host.Frames(16);
                // After 32 frames the fade-in is done, node 3 and node 4 have run, and node 4 has
                // already changed the material from colour mode to the captured screenshot.
                Assert.Equal(new[] { "faded", "back" }, host.Log);
                Assert.Equal(0f, m.GetFloat("_IsFadeColor"));
                Assert.IsType<RenderTexture>(m.GetTexture("_Screenshot"));
                // The fade-out has only just started, so alpha is still just below 1.
                Assert.InRange(m.GetFloat("_Alpha"), 0.9f, 0.99f);
                Host.Frames(30);
                // Thirty more frames cover the 0.5 s fade-out, after which alpha is 0 and the fade
                // switches itself off.
                Assert.Equal(0f, m.GetFloat("_Alpha"));
                Assert.False(fade.enabled);
            }
        }

        /// <summary>
        /// With isAmplify set, the console turns on colour grading, and the grading node blends
        /// between two lookup textures.
        /// </summary>
        [Fact]
        public void ColorgradeNodeBlendsTwoLookupTexturesAndBloomAndPostProcessTheCameraImage()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Host.Add<EffectsConsole>(cam.gameObject, ("isAmplify", true));
                EffectsPost post = Host.Add<EffectsPost>(cam.gameObject, ("feed", 0.7f));
                Texture2D warm = new Texture2D(1024, 32), cold = new Texture2D(1024, 32);
                // A weightInput of 1.5 is above the blend range, and the check on _lerpAmount
                // below expects it clamped to 1.
                Script(Node("EffectsGradingNode", 2, "weightInput=1.5", "LUT0=@warm", "LUT1=@cold"), ("warm", warm), ("cold", cold));
                // Two frames are stepped: one for the console to set up the effects and one for
                // them to run on the camera image.
                Host.Frames(2);

                EffectsGrading grading = cam.GetComponent<EffectsGrading>();
                // EffectsGrading.grading is a static reference to the live grading component,
                // which nodes use to reach it.
                Assert.Same(grading, EffectsGrading.grading);
                Assert.True(grading.enabled);
                Material cache = Get<Material>(grading, "materialBlendCache"), blend = Get<Material>(grading, "materialBlend");
                Assert.Equal(1f, cache.GetFloat("_lerpAmount"));
                Assert.Same(warm, cache.GetTexture("_RgbTex"));
                Assert.Same(cold, cache.GetTexture("_LerpRgbTex"));
                // The two lookup textures are baked into one render texture of the same 1024 by 32
                // size, which the blend material then samples.
                RenderTexture lut = (RenderTexture)blend.GetTexture("_RgbBlendCacheTex");
                Assert.Equal((1024, 32, true), (lut.width, lut.height, lut.IsCreated()));

                EffectsBloom bloom = cam.GetComponent<EffectsBloom>();
                // The bloom parameter vector is compared whole, so any change to the default bloom
                // settings changes this expected value.
                Assert.Equal(new Vector4(0f, 0f, 0.5f, 0.06f), bloom.material.GetVector("_Parameter"));
                RenderTexture blurred = (RenderTexture)bloom.material.GetTexture("_Bloom");
                // 480 by 270 is a quarter of 1920 by 1080, the screen size that the resolution
                // tests below scale from.
                Assert.Equal((480, 270), (blurred.width, blurred.height));
                // The expected vertical offset is rebuilt from the same factors the bloom uses:
                // one pixel of a 1080-line screen, a 1.4 spread, the 4-times downsample and a
                // 1080/1024 correction. The offsets are half of that, up and down.
                float texel = 1f / 1080f * 1.4f * 4f * (1080f / 1024f);
                Assert.Equal(new Vector4(0f, 0.5f * texel, 0f, -0.5f * texel), bloom.material.GetVector("_OffsetsB"));
                // The post effect's feed value is passed straight to its material as _Alpha.
                Assert.Equal(0.7f, Get<Material>(post, "material").GetFloat("_Alpha"));
                Assert.Empty(host.Log);
            }
        }

        /// <summary>
        /// Drives the console through its hotkeys. BackQuote opens the GUI and prints system
        /// information; Q, W and E toggle amplify, bloom and fade; KeypadMinus lowers the
        /// resolution; KeypadMultiply clears the stored log; Backslash closes the GUI.
        /// </summary>
        [Fact]
        public void ConsoleCollectsTheLogTogglesEffectsOnItsHotkeysChangesResolutionAndPrintsTheSystem()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                EffectsConsole console = Host.Add<EffectsConsole>(cam.gameObject);
                Host.Frames(1);
                // The GUI component exists only while the console window is open, and it is not
                // open at start.
                Assert.Null(cam.GetComponent<EffectsConsoleGUI>());
                // Without isAmplify set, grading starts disabled while bloom starts enabled.
                Assert.False(cam.GetComponent<EffectsGrading>().enabled);
                Assert.True(cam.GetComponent<EffectsBloom>().enabled);

                Press(KeyCode.BackQuote);
                Assert.Same(console, cam.GetComponent<EffectsConsoleGUI>().parent);
                // Opening the console writes a warning that starts with the operating system and
                // CPU, a GPU report, and the list of supported texture formats.
                Assert.Contains(host.Log, l => l.StartsWith("Warning: " + SystemInfo.operatingSystem + "\nCpu ("));
                Assert.Contains(host.Log, l => l.StartsWith("GpuName Stand-in GPU\nGpuType OpenGLCore"));
                Assert.Contains("Alpha8\nARGB4444\nRGB24\nRGBA32\nARGB32\nR16\nBGRA32\nDXT1\nDXT5\nDXT1Crunched\nDXT5Crunched", host.Log);

                // The count of stored lines is taken before the host log is cleared, so the
                // console's own list can be checked to have grown by exactly the five hotkey
                // messages.
                int seen = host.Log.Count;
                host.Log.Clear();
                foreach (KeyCode key in new[] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.KeypadMinus, KeyCode.KeypadMinus }) Press(key);
                // Each KeypadMinus takes 5% off the initial resolution, so two presses give 95%
                // and then 90%.
                Assert.Equal(new[] { "Amplify True", "Bloom False", "Fade False", "95% of init", "90% of init" }, host.Log);
                Assert.True(cam.GetComponent<EffectsGrading>().enabled);
                Assert.False(cam.GetComponent<EffectsBloom>().enabled);
                // Worked example: 90% of 1920 by 1080 is 1728 by 972.
                Assert.Equal((1728, 972), (Screen.width, Screen.height));
                // The console window rectangle is laid out again for the smaller screen.
                Assert.Equal(new Rect(1041, 5, 682, 865), console.windowRect);
                Assert.Equal(seen + 5, Get<IList>(console, "logs").Count);
                Press(KeyCode.KeypadMultiply);
                // KeypadMultiply empties the console's stored log list.
                Assert.Equal(0, Get<IList>(console, "logs").Count);

                Press(KeyCode.Backslash);
                Assert.Null(cam.GetComponent<EffectsConsoleGUI>());
            }
        }

        /// <summary>
        /// Starts the console with only 256 of graphics memory, which makes it drop to 55%
        /// resolution and switch off bloom and grading even though both were requested.
        /// </summary>
        [Fact]
        public void LowGraphicsMemoryStartsTheConsoleAtLowResolutionWithoutBloom()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                // SystemInfo.graphicsMemorySize is static here, so the finally block puts back
                // 2048 for the other tests.
                SystemInfo.graphicsMemorySize = 256;
                try
                {
                    Host.Add<EffectsConsole>(cam.gameObject, ("isBloom", true), ("isAmplify", true));
                    Host.Frames(2);
                }
                finally { SystemInfo.graphicsMemorySize = 2048; }
                // The console logs its resolution step once, as a percentage of the initial size.
                Assert.Equal(new[] { "55% of init" }, host.Log);
                // Worked example: 55% of 1920 is 1056 and 55% of 1080 is 594.
                Assert.Equal((1056, 594), (Screen.width, Screen.height));
                Assert.False(cam.GetComponent<EffectsBloom>().enabled);
                Assert.False(cam.GetComponent<EffectsGrading>().enabled);
            }
        }

        [Fact]
        public void CalmDebugMeasuresTheFrameRateAndSetsTheTarget()
        {
            using (Host host = new Host())
            {
                // CalmDebug sets Application.targetFrameRate from fpsTarget and counts frames per
                // second of stepped time.
                CalmDebug debug = Host.Add<CalmDebug>(new GameObject("debug"), ("fpsTarget", 30));
                Host.Frames(120);
                Assert.Equal(30, Application.targetFrameRate);
                // At the default step of 1/60 s, 120 frames are two seconds and the measured rate
                // is 60.
                Assert.Equal(60, Get<int>(debug, "fps"));
                // Changing fpsTarget after start does not change the target frame rate, which
                // stays 30, while the measured rate follows the new 1/20 s step down to 20.
                debug.fpsTarget = 5;
                EngineHost.DeltaTime = 1f / 20f;
                Host.Frames(120);
                Assert.Equal(30, Application.targetFrameRate);
                Assert.Equal(20, Get<int>(debug, "fps"));
            }
        }

        /// <summary>
        /// Each effect node is run without what it needs. The fade and grading nodes have no
        /// console, the thread node names an object that does not exist, and the camera node has no
        /// focus object. Each failure is logged and the flow still reaches "went on".
        /// </summary>
        [Fact]
        public void EffectNodesReportWhatIsMissingAndGoOn()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Texture2D lut = new Texture2D(1024, 32), other = new Texture2D(1024, 32);
                Script(Node("EffectsFadeNode", 2, "onFinished=T:3") + Node("EffectsGradingNode", 3, "LUT0=@lut", "LUT1=@lut", "onFinished=T:4")
                    + Node("EffectsThreadNode", 4, "objectName=\"Belt\"", "onFinished=T:5") + Node("EffectsEvilCameraNode", 5, "onFinished=T:6") + Log(6, "went on"), ("lut", lut));
                Host.Frames(1);
                // Lines starting with "Error: [CytaZa]" come from the script runner itself rather
                // than from the nodes, and are filtered out so that only the nodes' own messages
                // are compared.
                Assert.Equal(new[] { "Exception: Exception: Effectsconsole is missing", "Error: Console missing. Add EffectsConsole.cs to Camera.main\n",
                    "Exception: Exception: The targeted object \"Belt\" could not be found.\n", "Exception: Exception: No GameObject assigned\n", "went on" },
                    host.Log.Where(l => !l.StartsWith("Error: [CytaZa]")));

                // Without both lookup textures the grading node only reports; the grading keeps what it had.
                host.Log.Clear();
                // A console is added now so that the grading nodes reach the part that checks
                // their lookup textures.
                Host.Add<EffectsConsole>(cam.gameObject, ("isAmplify", true));
                Script(Node("EffectsGradingNode", 2, "LUT0=@lut", "onFinished=T:3") + Node("EffectsGradingNode", 3, "LUT0=@lut", "LUT1=@other", "weightInput=0.5", "onFinished=T:4")
                    + Node("EffectsGradingNode", 4, "LUT1=@other", "weightInput=1", "onFinished=T:5") + Log(5, "went on"), ("lut", lut), ("other", other));
                Host.Frames(1);
                // Node 2 has only LUT0 and node 4 has only LUT1, so both report the missing
                // texture; node 3 has both and is applied.
                Assert.Equal(new[] { "Error: No LUT texture, the node is red for a reason ;)\n", "Error: No LUT texture, the node is red for a reason ;)\n", "went on" }, host.Log);
                EffectsGrading grading = cam.GetComponent<EffectsGrading>();
                // The grading keeps node 3's weight of 0.5 and its two textures, because the
                // failing node 4 did not overwrite them with its weight of 1.
                Assert.Equal((0.5f, (Texture)lut, (Texture)other), (grading.BlendAmount, grading.LutTexture, grading.LutBlendTexture));
            }
        }
        #endregion

        #region Camera.
        /// <summary>
        /// The camera sits at the origin looking along +z. The far target at (10, 0, 10) would need
        /// a 90 degree turn, past the 30 degree outer limit, while the near target at (2, 0, 10) is
        /// about 11.3 degrees away, since atan(2/10) is about 11.31.
        /// </summary>
        [Fact]
        public void CameraAimNodeTurnsTheMainCameraTowardATargetWithinItsLimits()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                GameObject near = new GameObject("near"), far = new GameObject("far");
                near.transform.position = new Vector3(2f, 0f, 10f);
                far.transform.position = new Vector3(10f, 0f, 0f);
                string aim = Node("EffectsEvilCameraNode", 2, "focusPoint=@target", "angleOuterLimits=30", "angleVelocityMax=100");
                Script(aim, ("target", far));
                List<float> yaw = new List<float>();
                // Mathf.DeltaAngle turns the 0 to 360 euler value into a signed angle, so a turn
                // to the left would read negative instead of near 360.
                for (int i = 0; i < 600; i++) { Host.Frames(1); yaw.Add(Mathf.DeltaAngle(0f, cam.transform.eulerAngles.y)); }

                // It speeds up toward the target, is held back at the outer limit and comes to rest there.
                EffectsEvilCamera evil = GameObject.Find("__CameraController").GetComponent<EffectsEvilCamera>();
                Assert.Same(evil, EffectsEvilCamera.evilCamera);
                // The yaw must never pass 40 degrees even while accelerating toward a target at
                // 90.
                Assert.True(yaw.Max() < 40f);
                Assert.InRange(yaw.Last(), 25f, 40f);
                // Two equal readings at the end mean the camera has stopped moving.
                Assert.Equal(yaw[598], yaw[599]);

                // A second aim takes over the same controller; a target inside the limits is brought within the dead zone.
                Script(aim, ("target", near));
                for (int i = 0; i < 600; i++) { Host.Frames(1); yaw.Add(Mathf.DeltaAngle(0f, cam.transform.eulerAngles.y)); }
                Assert.Single(Object.FindObjectsOfType<EffectsEvilCamera>());
                // The accepted range is 11.3 degrees plus or minus 10, so the camera may stop
                // anywhere within a dead zone around the target rather than exactly on it.
                Assert.InRange(yaw.Last(), 1.3f, 21.3f);
            }
        }

        /// <summary>
        /// FaceCamera turns the object's forward axis toward the camera each frame.
        /// </summary>
        [Fact]
        public void FaceCameraKeepsAnObjectFacingTheCamera()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                cam.transform.position = new Vector3(0f, 0f, -5f);
                FaceCamera sign = Host.Add<FaceCamera>(new GameObject("sign"));
                sign.transform.position = new Vector3(5f, 0f, -5f);
                Host.Frames(1);
                // The sign is at (5, 0, -5) and the camera at (0, 0, -5), so the camera lies along
                // -x from the sign and forward becomes Vector3.left.
                Assert.True(Vector3.Distance(Vector3.left, sign.transform.forward) < 1e-4f);
                cam.transform.position = new Vector3(5f, 5f, -5f);
                Host.Frames(1);
                // After the camera moves to (5, 5, -5) it is straight above the sign, so forward
                // becomes Vector3.up.
                Assert.True(Vector3.Distance(Vector3.up, sign.transform.forward) < 1e-4f);
            }
        }
        #endregion

        #region World effects.
        /// <summary>
        /// Adds a MeshRenderer with a fresh material on the named shader, so each test can read
        /// back the values the effect writes to it.
        /// </summary>
        private static MeshRenderer Renderer(GameObject go, string shader)
        {
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find(shader));
            return renderer;
        }

        [Fact]
        public void AnimateVNodeAcceleratesTheScrollAndWaitsForTheTargetSpeed()
        {
            using (Host host = new Host())
            {
                GameObject belt = new GameObject("Belt");
                // Reading .material gives the renderer's own instance of the material, which is
                // the one the UV animation writes _AnimateV to.
                Material material = Renderer(belt, "Belt").material;
                Host.Add<EffectsUvAnim>(belt);
                // The thread node finds the belt by name, speeds its scroll up to 0.6 over 0.5 s,
                // and triggers the log only once that speed is reached.
                Script(Node("EffectsThreadNode", 2, "objectName=\"Belt\"", "vAccTime=0.5", "vAccSpeed=0.6", "onFinished=T:3") + Log(3, "at speed"));
                List<float> v = new List<float>();
                for (int i = 0; i < 40; i++) { Host.Frames(1); v.Add(material.GetFloat("_AnimateV")); }

                // The scroll speeds up for half a second, then runs at 0.6 a second, wrapping at 1.
                Assert.Equal(new[] { "at speed" }, host.Log);
                // The step per frame is smaller early in the acceleration than after it ends.
                Assert.True(v[5] - v[4] < v[25] - v[24]);
                // Worked example: 0.6 a second at 1/60 s a frame is 0.01 a frame, checked to four
                // decimals.
                Assert.Equal(0.01f, v[39] - v[38], 4);
            }
        }

        /// <summary>
        /// EffectsParallax builds one quad per pool entry as a child of the main camera, each with
        /// its own material, offset, scale and scroll speed taken from the arrays at the same
        /// index.
        /// </summary>
        [Fact]
        public void ParallaxHangsQuadsOnTheCameraAndScrollsEachAtItsSpeed()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Host.Add<EffectsParallax>(new GameObject("sky"), ("poolSize", 2), ("material", new[] { new Material(Shader.Find("Far")), new Material(Shader.Find("Near")) }),
                    ("offset", new[] { new Vector3(0f, 1f, 10f), new Vector3(0f, 0f, 5f) }), ("speed", new[] { new Vector2(10f, 0f), new Vector2(0f, -20f) }),
                    ("scale", new[] { new Vector2(20f, 10f), new Vector2(8f, 4f) }));
                // 61 frames give about one second of scrolling after the quads are built.
                Host.Frames(61);

                // The quads are found as the camera's children, in the order they were created.
                Transform[] quads = cam.transform.Cast<Transform>().ToArray();
                Assert.Equal(new[] { "__parallax", "__parallax" }, quads.Select(q => q.name));
                Assert.Equal(new Vector3(0f, 0f, 5f), quads[1].localPosition);
                Assert.Equal(new Vector3(8f, 4f, 0f), quads[1].localScale);
                Mesh quad = quads[0].GetComponent<MeshFilter>().mesh;
                // Each quad is two triangles over four corners: 0-1-2 and 2-3-0.
                Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, quad.triangles);
                Material far = quads[0].GetComponent<Renderer>().material, near = quads[1].GetComponent<Renderer>().material;
                // The near quad's material is put in render queue 3000.
                Assert.Equal(3000, near.renderQueue);
                // The expected offsets fit a hundredth of the speed per second over about one
                // second, wrapped into 0 to 1. A speed of 10 gives 0.1, and -20 gives -0.2, which
                // reads as 0.8.
                Assert.Equal(0.1f, far.GetFloat("_AnimateU"), 3);
                Assert.Equal(0f, far.GetFloat("_AnimateV"));
                Assert.Equal(0.8f, near.GetFloat("_AnimateV"), 3);
            }
        }

        [Fact]
        public void FoliageNodeBouncesTheFoliageUntilItSettles()
        {
            using (Host host = new Host())
            {
                GameObject bush = new GameObject("bush");
                // Three leaf vertices sit at u 0.25, 0.75 and 0.5 on a two-pixel map that is black
                // on the left and white on the right.
                Mesh leaves = new Mesh { vertices = new Vector3[3], uv = new[] { new Vector2(0.25f, 0.5f), new Vector2(0.75f, 0.5f), new Vector2(0.5f, 0.5f) } };
                bush.AddComponent<MeshFilter>().sharedMesh = leaves;
                Texture2D map = new Texture2D(2, 1);
                map.SetPixels(new[] { Color.black, Color.white });
                Host.Add<EffectsFoliage>(bush, ("vertexMap", map));
                // With isWaiting set, the node holds the flow until the foliage bend has died out,
                // so the log marks when it settled.
                Script(Node("EffectsFoliageNode", 2, "foliageObjectSource=@bush", "isWaiting=true", "onFinished=T:3") + Log(3, "settled"), ("bush", bush));
                List<float> y = new List<float>();
                // The loop stops as soon as the log has a line, so the last recorded value is the
                // one from the frame the node finished.
                for (int i = 0; i < 600 && host.Log.Count == 0; i++) { Host.Frames(1); y.Add(Shader.GetGlobalFloat("_FoliageY")); }

                // The leaves take their weights from the vertex map; the bend swings down and up, smaller each time, then rests.
                Assert.Equal(new[] { Color.black, Color.white, new Color(0.5f, 0.5f, 0.5f, 1f) }, bush.GetComponent<MeshFilter>().mesh.colors);
                Assert.Equal(new[] { "settled" }, host.Log);
                // The bend must swing below -0.25 and above 0.1 before it settles.
                Assert.True(y.Min() < -0.25f && y.Max() > 0.1f);
                // The settled value must be exactly 0, not merely close to it.
                Assert.Equal(0f, y.Last());
            }
        }

        /// <summary>
        /// BadaController pushes its colour fields to global shader colours, and the last part
        /// shows it only writes when a field itself has changed.
        /// </summary>
        [Fact]
        public void BadaControllerSetsTheGlobalColoursWhenTheyChange()
        {
            using (Host host = new Host())
            {
                BadaController bada = Host.Add<BadaController>(new GameObject("Bada"));
                Host.Frames(1);
                // The sick colour is written on the first frame with its white default.
                Assert.Equal(Color.white, Shader.GetGlobalColor("_SickColor"));
                bada.blushColor = Color.red;
                Host.Frames(1);
                Assert.Equal(Color.red, Shader.GetGlobalColor("_BlushColor"));
                // A global set from outside is left alone, because the controller's field has not
                // changed since it last wrote.
                Shader.SetGlobalColor("_BlushColor", Color.blue);
                Host.Frames(1);
                Assert.Equal(Color.blue, Shader.GetGlobalColor("_BlushColor"));
            }
        }

        [Fact]
        public void ShadowsFollowTheirObjectFlatOnTheGround()
        {
            using (Host host = new Host())
            {
                GameObject bada = new GameObject("Bada");
                bada.transform.position = new Vector3(1f, 2f, 3f);
                Material shadowMaterial = new Material(Shader.Find("Projector/Shadow"));
                // The negative shadowSize comes out below as a positive orthographic size of 0.8,
                // and positionOffsetY lifts the shadow holder 1 above the object.
                Host.Add<EffectShadow>(bada, ("materialReference", shadowMaterial), ("shadowSize", -0.8f), ("positionOffsetY", 1f), ("axisOffsetY", 45f));
                Texture2D atlas = new Texture2D(4, 4);
                // The simple shadow draws a flat quad with one slot of the atlas texture.
                EffectsSimpleShadow simple = Host.Add<EffectsSimpleShadow>(bada, ("atlas", atlas), ("slot", 6));
                Host.Frames(2);
                Transform offset = bada.transform.Find("__shadowOffset"), turn = offset.Find("__shadowRotation");
                // The object is at y 2, so the offset holder with positionOffsetY 1 is at y 3.
                Assert.Equal(new Vector3(1f, 3f, 3f), offset.position);
                // The object is tilted and turned after setup; the checks below read how each
                // shadow follows that rotation on a later frame.
                bada.transform.rotation = Quaternion.Euler(30f, 60f, 0f);
                Host.Frames(1);

                Projector projector = turn.GetComponent<Projector>();
                Assert.Equal((shadowMaterial, 0.8f, true, 3f), (projector.material, projector.orthographicSize, projector.orthographic, projector.farClipPlane));
                // The projector keeps pointing straight down, 90 degrees about x, whatever the
                // object's tilt.
                Assert.Equal(90f, turn.eulerAngles.x, 3);

                Transform flat = bada.transform.Find("__shadow");
                // The flat shadow follows only the 60 degree turn about y and drops the 30 degree
                // tilt, so it stays on the ground.
                Assert.Equal(60f, flat.eulerAngles.y, 3);
                Assert.Equal(0f, flat.eulerAngles.x, 3);
                Assert.Equal(new Vector3(2.15f, 1f, 2.15f), flat.localScale);
                // The four corner UVs pick slot 6 out of the atlas.
                Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.25f, 0.75f), new Vector2(0.5f, 0.75f), new Vector2(0.5f, 0.5f) }, flat.GetComponent<MeshFilter>().mesh.uv);
                Material material = flat.GetComponent<Renderer>().material;
                // Queue 2999 draws the shadow just before queue 3000, the transparent queue used
                // by other effects here.
                Assert.Equal((2999, "Hidden/SimpleShadow"), (material.renderQueue, material.shader.name));
                Assert.Same(atlas, material.GetTexture("_MainTex"));
                Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 0.9f), material.GetColor("_ShadowTint"));
            }
        }

        /// <summary>
        /// The points form a 10 by 10 square, and a 2 wide foam band is built between each edge and
        /// a second ring of points pushed outward.
        /// </summary>
        [Fact]
        public void ShoreBuildsAFoamBandAroundItsPoints()
        {
            using (Host host = new Host())
            {
                Material foam = new Material(Shader.Find("Foam"));
                Vector3[] points = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 10f), new Vector3(10f, 0f, 10f), new Vector3(10f, 0f, 0f) };
                EffectsShore shore = Host.Add<EffectsShore>(new GameObject("island"), ("materialReference", foam), ("foamWidth", 2f), ("point", points));
                Host.Frames(1);

                Transform band = shore.transform.Find("__shore");
                Assert.Same(foam, band.GetComponent<Renderer>().sharedMaterial);
                Mesh mesh = band.GetComponent<MeshFilter>().mesh;
                // Worked example: at a square corner the outer point moves along the diagonal, and
                // an offset of √2 in both x and z is exactly 2 long, the foam width.
                float d = Mathf.Sqrt(2f);
                Assert.True(Vector3.Distance(new Vector3(-d, 0f, -d), shore.pointInner[0]) < 1e-4f);
                Assert.True(Vector3.Distance(new Vector3(10f + d, 0f, 10f + d), shore.pointInner[2]) < 1e-4f);
                // Each edge adds four vertices: its two points and their outer copies. With four
                // edges, vertices 12 to 15 belong to the last edge, which closes the loop from
                // point 3 back to point 0.
                Assert.Equal(new[] { points[3], shore.pointInner[3], points[0], shore.pointInner[0] }, mesh.vertices.Skip(12));
                // Each edge adds six triangle indices, so after the first three edges (18 indices)
                // come the last edge's two triangles over vertices 12 to 15.
                Assert.Equal(new[] { 12, 13, 14, 14, 13, 15 }, mesh.triangles.Skip(18).Take(6));
                Assert.Equal(new Vector2(1f, 0.98f), mesh.uv[15]);
            }
        }

        /// <summary>
        /// A 2 by 2 map whose pixels are given in SetPixels order; the UVs at 0.25 and 0.75 in the
        /// tests land on single pixels.
        /// </summary>
        private static Texture2D Map(params Color[] pixels)
        {
            Texture2D map = new Texture2D(2, 2);
            map.SetPixels(pixels);
            return map;
        }

        /// <summary>
        /// A bone weight that ties a vertex to one bone, used to check how bone indices are
        /// remapped.
        /// </summary>
        private static BoneWeight Bone(int index)
        {
            return new BoneWeight { boneIndex0 = index };
        }

        /// <summary>
        /// Builds a character with a skinned body whose bones are hip then spine. EffectsFur merges
        /// the shirt into a clothing mesh, removes body triangles the shirt covers, and builds fur
        /// shells from the body.
        /// </summary>
        [Fact]
        public void FurGrowsShellsAndClothingMergesIntoOneSkinnedMeshCuttingTheBodyBelow()
        {
            using (Host host = new Host())
            {
                Transform root = new GameObject("Character").transform, hip = new GameObject("Hip").transform, spine = new GameObject("Spine").transform;
                hip.parent = spine.parent = root;
                GameObject body = new GameObject("Body");
                body.transform.parent = root;
                SkinnedMeshRenderer skin = body.AddComponent<SkinnedMeshRenderer>();
                skin.bones = new[] { hip, spine };
                // Body vertices 0 and 1 are bound to the hip and 2 and 3 to the spine, and the UVs
                // put each vertex on its own pixel of a 2 by 2 map.
                skin.sharedMesh = new Mesh { vertices = new Vector3[4], triangles = new[] { 0, 1, 2, 1, 3, 2 }, bindposes = new[] { Matrix4x4.identity, Matrix4x4.identity },
                    uv = new[] { new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.25f), new Vector2(0.25f, 0.75f), new Vector2(0.75f, 0.75f) },
                    boneWeights = new[] { Bone(0), Bone(0), Bone(1), Bone(1) } };

                // The shirt covers the first three body vertices (alpha below 1 in its map); its own bones come in another order.
                GameObject shirt = new GameObject("Shirt"), shirtMesh = new GameObject("ShirtMesh");
                shirtMesh.transform.parent = shirt.transform;
                Color covered = new Color(1f, 1f, 1f, 0f);
                // The subtract map's alpha is 0 under body vertices 0, 1 and 2 and 1 under vertex
                // 3, so any triangle built only from covered vertices is cut.
                Host.Add<EffectsCloth>(shirt, ("indicesSubtractMap", Map(covered, covered, covered, Color.white)), ("atlasX", 2), ("atlasY", 1));
                SkinnedMeshRenderer shirtSkin = shirtMesh.AddComponent<SkinnedMeshRenderer>();
                // The shirt lists its bones as spine then hip, the reverse of the body, so its
                // weights must be remapped to the body's order.
                shirtSkin.bones = new[] { spine, hip };
                shirtSkin.sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 }, uv = new[] { Vector2.zero, Vector2.right, Vector2.up },
                    boneWeights = new[] { Bone(0), Bone(1), Bone(0) } };

                Material shells = new Material(Shader.Find("Fur")), atlas = new Material(Shader.Find("Clothes"));
                // In the fur's vertex map, only the first pixel, under body vertex 0, has blue 0;
                // the other three are white.
                EffectsFur fur = Host.Add<EffectsFur>(body, ("shellsAmount", (byte)2), ("shellsMaterial", shells), ("clothingAtlasMaterial", atlas),
                    ("vertexMap", Map(new Color(0.2f, 0.3f, 0f, 1f), Color.white, Color.white, Color.white)), ("clothingReference", new[] { shirt }));
                Host.Frames(1);

                Mesh clothes = root.Find("__Body_clothing").GetComponent<SkinnedMeshRenderer>().sharedMesh;
                // The shirt's UVs (0,0), (1,0) and (0,1) come out scaled by a quarter and moved to
                // (0.25, 0.75) in the shared atlas.
                Assert.Equal(new[] { new Vector2(0.25f, 0.75f), new Vector2(0.5f, 0.75f), new Vector2(0.25f, 1f) }, clothes.uv);
                // Worked example: shirt index 0 is the spine, which is index 1 on the body, and
                // index 1 is the hip, which is index 0; so 0, 1, 0 becomes 1, 0, 1.
                Assert.Equal(new[] { 1, 0, 1 }, clothes.boneWeights.Select(w => w.boneIndex0));
                Assert.Equal(2, clothes.bindposes.Length);
                Assert.Same(atlas, root.Find("__Body_clothing").GetComponent<Renderer>().sharedMaterial);
                // Triangle 0-1-2 lies wholly under the shirt and is removed, leaving only 1-3-2.
                Assert.Equal(new[] { 1, 3, 2 }, skin.sharedMesh.triangles);

                // Two shells of the body, alpha by shell, green off where clothed; triangles only where the map's blue is set.
                SkinnedMeshRenderer furSkin = root.Find("__Body_fur").GetComponent<SkinnedMeshRenderer>();
                Mesh shellMesh = furSkin.sharedMesh;
                // Two shells of four vertices each: the first shell's alpha is 1/2 and the
                // second's is 2/2.
                Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f, 1f, 1f, 1f, 1f }, shellMesh.colors.Select(c => c.a));
                // Green is 0 on the three covered vertices and 1 on the uncovered one.
                Assert.Equal(new[] { 0f, 0f, 0f, 1f }, shellMesh.colors.Take(4).Select(c => c.g));
                // Triangle 0-1-2 touches vertex 0, whose map blue is 0, so only 1-3-2 is kept in
                // each shell, shifted by four for the second shell.
                Assert.Equal(new[] { 1, 3, 2, 5, 7, 6 }, shellMesh.triangles);
                // Each shell copies the body's bone weights in the same order.
                Assert.Equal(new[] { 0, 0, 1, 1, 0, 0, 1, 1 }, shellMesh.boneWeights.Select(w => w.boneIndex0));
                Assert.Equal((2, SkinQuality.Bone4, 3000), (shellMesh.bindposes.Length, furSkin.quality, furSkin.material.renderQueue));

                // Taking the shirt off removes the clothing and gives the body its triangles back.
                fur.clothingReference[0] = null;
                Host.Frames(1);
                Assert.Null(root.Find("__Body_clothing"));
                Assert.Equal(new[] { 0, 1, 2, 1, 3, 2 }, skin.sharedMesh.triangles);
                // The shells are rebuilt with green 1 everywhere, since nothing covers the body
                // any more.
                Assert.All(root.Find("__Body_fur").GetComponent<SkinnedMeshRenderer>().sharedMesh.colors, c => Assert.Equal(1f, c.g));
                // Rebuilding replaces the fur object rather than adding a second one.
                Assert.Single(root.Cast<Transform>(), t => t.name == "__Body_fur");
            }
        }

        [Fact]
        public void ParticleLayerAnimatorOffsetAndPulsatingIconSetTheirValues()
        {
            using (Host host = new Host())
            {
                GameObject sparks = new GameObject("sparks");
                sparks.AddComponent<ParticleSystem>();
                // ParticleSortingLayer puts the particle renderer on the Particles layer with the
                // given order.
                Host.Add<ParticleSortingLayer>(sparks, ("sortingLayerOrder", 4));
                GameObject bird = new GameObject("bird"), model = new GameObject("model");
                model.transform.parent = bird.transform;
                Animator animator = model.AddComponent<Animator>();
                // AnimatorStartOffset finds the Animator on a child, plays the named state and
                // starts it at a random point between offsetMin and offsetMax.
                Host.Add<AnimatorStartOffset>(bird, ("newStateName", "fly"), ("offsetMin", 0.2f), ("offsetMax", 0.4f));
                Image icon = new GameObject("icon").AddComponent<Image>();
                Host.Add<PulsateNotificationIcon>(icon.gameObject, ("iconImage", icon), ("pulsateSpeed", 2f));
                Host.Frames(30);

                Renderer renderer = sparks.GetComponent<Renderer>();
                Assert.Equal(("Particles", 4), (renderer.sortingLayerName, renderer.sortingOrder));
                Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("fly"));
                Assert.InRange(animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.2f, 0.4f);
                // Worked example: 30 frames are 0.5 s, and times a speed of 2 that gives 1, so
                // alpha is Lerp(0.4, 0.7, (cos 1 + 1) / 2), about 0.63.
                Assert.Equal(Mathf.Lerp(0.4f, 0.7f, (Mathf.Cos(0.5f * 2f) + 1f) * 0.5f), icon.color.a, 4);
            }
        }
        #endregion

        #region Kiosk.
        /// <summary>
        /// The scheme the exit menu opens to return to the launcher app.
        /// </summary>
        private const string Launcher = "com.galdevel.learnandplay.launcher";

        /// <summary>The kiosk menu as a scene holds it: an event system, the two dialogs with their default buttons, the home button.</summary>
        private static (ExitMenu menu, HomeButton home, GameObject exit, GameObject launcher, Animator animator) Kiosk(RuntimePlatform platform, bool launcherInstalled)
        {
            // Clears the URL scheme plugin's static lists so that checks on opened schemes see
            // only this test's calls.
            EngineHost.Platform = platform;
            UrlSchemePluginActivity.InstalledSchemes.Clear();
            UrlSchemePluginActivity.Opened.Clear();
            // LauncherMessage is what the launcher passes back to the game, and is null when no
            // launcher is installed.
            UrlSchemePluginActivity.LauncherMessage = launcherInstalled ? "from-launcher" : null;
            if (launcherInstalled) UrlSchemePluginActivity.InstalledSchemes.Add(Launcher);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject exit = new GameObject("ExitDialog"), launcher = new GameObject("LauncherDialog"), menuObject = new GameObject("Menu"), homeObject = new GameObject("Home");
            // All four objects start inactive so every component is fully wired before any of them
            // wakes; the dialogs stay closed.
            foreach (GameObject inactive in new[] { exit, launcher, menuObject, homeObject }) inactive.SetActive(false);
            Button no = new GameObject("No").AddComponent<Button>(), go = new GameObject("Go").AddComponent<Button>();
            Animator animator = homeObject.AddComponent<Animator>();
            HomeButton home = Host.Add<HomeButton>(homeObject, ("animator", animator), ("button", homeObject.AddComponent<Button>()));
            ExitMenu menu = Host.Add<ExitMenu>(menuObject, ("exitDialog", exit), ("launcherDialog", launcher), ("homeButton", home),
                ("defaultExitSelectable", no), ("defaultLauncherSelectable", go), ("launcherMessage", "from-game"));
            // The home button needs the menu, and the menu was built with the button, so this link
            // is set after both exist.
            Host.Set(home, "exitMenu", menu);
            menuObject.SetActive(true);
            homeObject.SetActive(true);
            return (menu, home, exit, launcher, animator);
        }

        /// <summary>
        /// On Android with the launcher installed, the home button is shown. Clicking it opens the
        /// launcher dialog, accepting opens the launcher, and Escape opens the exit dialog; a
        /// second Escape quits.
        /// </summary>
        [Fact]
        public void ExitMenuOpensTheLauncherOrQuitsAndTheHomeButtonShowsWhenItCanAct()
        {
            using (Host host = new Host())
            {
                var kiosk = Kiosk(RuntimePlatform.Android, true);
                Host.Frames(1);
                // The animator's enable flag is what shows the home button.
                Assert.True(kiosk.animator.GetBool("enable"));
                EventSystem events = EventSystem.current;

                kiosk.home.OnClick();
                Assert.True(kiosk.launcher.activeSelf);
                // Opening a dialog selects its default button, so a controller can act on it right
                // away.
                Assert.Equal("Go", events.currentSelectedGameObject.name);
                kiosk.menu.RunLauncherApplication();
                Assert.False(kiosk.launcher.activeSelf);
                // The launcher is opened with the game's message appended after a space.
                Assert.Equal(new[] { Launcher + " from-game" }, UrlSchemePluginActivity.Opened);
                Assert.Equal("from-launcher", UrlSchemePlugin.UrlScheme.GetLauncherMessage());

                Press(KeyCode.Escape);
                Assert.True(kiosk.exit.activeSelf);
                Assert.Equal("No", events.currentSelectedGameObject.name);
                // The first Escape only opens the exit dialog; the quit comes from the second
                // Escape while the dialog is open.
                Assert.False(EngineHost.QuitRequested);
                Press(KeyCode.Escape);
                Assert.True(EngineHost.QuitRequested);
            }
        }

        /// <summary>
        /// On iPhone without the launcher, the home button has nothing to do, so it is hidden and
        /// its clicks and Escape do nothing until back mode is switched on.
        /// </summary>
        [Fact]
        public void HomeButtonHidesWhereItCannotActAndInBackModeSendsTheProductButtonToEveryScript()
        {
            using (Host host = new Host())
            {
                var kiosk = Kiosk(RuntimePlatform.IPhonePlayer, false);
                // Both scripts wait on the ProductButtonInput event of the actor named GUI Actor,
                // so one click in back mode reaches both.
                string gui = Node("CytaZa.ActorEventScriptEvent", 2, "actor=actor:GUI Actor", "eventName=\"ProductButtonInput\"", "onEvent=T:3");
                ScriptComponent a = Host.Run(Host.Asset("<actor name=\"GUI Actor\">\n<stage index=0 name=\"Main\">\n" + gui + Log(3, "a back") + "</stage>\n"));
                ScriptComponent b = Host.Run(Host.Asset("<actor name=\"GUI Actor\">\n<stage index=0 name=\"Main\">\n" + gui + Log(3, "b back") + "</stage>\n"));
                Host.Frames(1);
                Assert.False(kiosk.animator.GetBool("enable"));
                kiosk.home.OnClick();
                Press(KeyCode.Escape);
                // No dialog opened and no quit was requested, because this platform may neither
                // quit nor open the launcher.
                Assert.False(kiosk.exit.activeSelf || kiosk.launcher.activeSelf || EngineHost.QuitRequested);

                kiosk.home.ShowBackButton = true;
                // Setting ShowBackButton updates the animator at once, with no frame needed.
                Assert.True(kiosk.animator.GetBool("enable"));
                kiosk.home.OnClick();
                Host.Frames(1);
                // The order in which the two scripts react is not fixed, so the log is sorted
                // before comparing.
                Assert.Equal(new[] { "a back", "b back" }, host.Log.OrderBy(l => l));

                // Leaving back mode hides the button and ignores clicks for two seconds; where quitting is allowed a click then asks to exit.
                kiosk.home.ShowBackButton = false;
                Assert.False(kiosk.animator.GetBool("enable"));
                // Switching to Android makes quitting possible, so a click would open the exit
                // dialog once clicks are accepted again.
                EngineHost.Platform = RuntimePlatform.Android;
                kiosk.home.OnClick();
                Assert.False(kiosk.exit.activeSelf);
                // At 60 frames a second, 121 frames are just over the two seconds during which
                // clicks are ignored.
                Host.Frames(121);
                kiosk.home.OnClick();
                Assert.True(kiosk.exit.activeSelf);
            }
        }
        #endregion

        #region Analytics, saved progress, volume.
        [Fact]
        public void AnalyticsNodesSendEventsAndTransactions()
        {
            using (Host host = new Host())
            {
                UnityAnalytics.Sent.Clear();
                string send = "Analytics.ScriptingNodes.AnalyticsSendEventScriptAction";
                // Four keys with four values are accepted; values keep their types and are printed
                // as given.
                Script(Node(send, 2, "eventName=\"level_done\"", "parameterKeys=[\"level\", \"time\", \"won\", \"by\"]",
                        "parameterValues=[3, 12.5, true, \"bada\"]", "onFinished=T:3") + Log(3, "event {0}", "2_result", "4")
                    + Node(send, 4, "eventName=\"odd\"", "parameterKeys=[\"a\"]", "parameterValues=[1, 2]", "onFinished=T:5")
                    + Log(5, "odd {0}", "4_result", "6") + Node("Analytics.ScriptingNodes.AnalyticsTransactionScriptAction", 6, "productId=\"pack\"", "amount=0.99",
                        "currency=\"EUR\"", "onFinished=T:7") + Log(7, "bought {0}", "6_result"));
                Host.Frames(1);
                Assert.Equal(new[] { "event True", "odd False", "bought True" }, host.Log);
                // The transaction line ends with two empty fields after the currency.
                Assert.Equal(new[] { "CustomEvent level_done {level=3, time=12.5, won=True, by=bada}", "Transaction pack 0.99 EUR  " }, UnityAnalytics.Sent);
            }
        }

        [Fact]
        public void AnalyticsApiChecksTheBirthYearMapsTheGenderAndReusesSentEventData()
        {
            using (Host host = new Host())
            {
                UnityAnalytics.Sent.Clear();
                // The birth year is checked against the current UTC year, so the test computes its
                // limits the same way.
                int year = DateTime.UtcNow.Year;
                // Years before 1900 and after the current year throw ArgumentOutOfRangeException,
                // so both boundaries are tested.
                Assert.Throws<ArgumentOutOfRangeException>(() => AnalyticsAPI.SetUserBirthYear(1899));
                Assert.Throws<ArgumentOutOfRangeException>(() => AnalyticsAPI.SetUserBirthYear(year + 1));
                AnalyticsAPI.SetUserBirthYear(1900);
                // Worked example: an age of 8 is sent as the current year minus 8.
                AnalyticsAPI.SetUserAge(8);
                AnalyticsAPI.SetUserGender(UserGenders.Female);
                // The Other gender is sent as Unknown.
                AnalyticsAPI.SetUserGender(UserGenders.Other);

                // GetEvent hands out a reusable event data object; after sending, it is cleared
                // and returned to the pool.
                AnalyticsEventData data = AnalyticsAPI.GetEvent();
                data.Add("stars", 2);
                // Add then Set on the same key leaves one entry with the last value, so the event
                // carries stars=3.
                data.Set("stars", 3);
                Assert.True(AnalyticsAPI.SendEvent("rated", data));
                // A null data object is refused and nothing is sent.
                Assert.False(AnalyticsAPI.SendEvent("nothing", null));
                // Takes objects from the pool until the same instance comes back, showing that the
                // sent data was returned for reuse.
                while (AnalyticsAPI.GetEvent() != data) { }
                // The returned object has been emptied.
                Assert.Equal(0, data.Count);
                Assert.Equal(new[] { "SetUserBirthYear 1900", "SetUserBirthYear " + (year - 8), "SetUserGender Female", "SetUserGender Unknown", "CustomEvent rated {stars=3}" },
                    UnityAnalytics.Sent);
            }
        }

        [Fact]
        public void ProgressNodesSetSaveResetLoadAndReadNamedFlags()
        {
            using (Host host = new Host())
            {
                // A fresh temporary folder keeps the save file away from other runs, and it is
                // deleted at the end of the test.
                EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid());
                string call = "JALVIBEX.PersistentBuildProgressCall";
                // The chain sets bridge and saves it, resets everything in memory, checks bridge,
                // loads the file back and checks bridge again, then checks tower, which was never
                // set.
                Script(Node(call + "SetCompleted", 2, "name=\"bridge\"", "onFinished=T:3") + Node(call + "SaveData", 3, "onFinished=T:4")
                    + Node(call + "ResetAll", 4, "onFinished=T:5") + Node(call + "IsCompleted", 5, "name=\"bridge\"", "onFinished=T:6") + Log(6, "after reset {0}", "5_result", "7")
                    + Node(call + "LoadData", 7, "onFinished=T:8") + Node(call + "IsCompleted", 8, "name=\"bridge\"", "onFinished=T:9") + Log(9, "loaded {0}", "8_result", "10")
                    + Node(call + "IsCompleted", 10, "name=\"tower\"", "onFinished=T:11") + Log(11, "tower {0}", "10_result"));
                Host.Frames(1);
                // Loading logs a warning with the number of flags it read, here the single bridge
                // line.
                Assert.Equal(new[] { "after reset False", "Warning: progress count after loading: 1", "loaded True", "tower False" }, host.Log);
                // The save file holds one name:1 line per completed flag; carriage returns are
                // removed so the check works with either line ending.
                Assert.Equal("bridge:1\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "savedata.save")).Replace("\r", ""));

                host.Log.Clear();
                // A file with an unknown line and a flag stored as 0 shows that the broken line is
                // skipped with a warning, while tower and bridge are both still counted.
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "savedata.save"), "tower:1\nbroken\nbridge:0\n");
                PersistentBuildProgress.LoadData();
                Assert.Equal(new[] { "Warning: unknown or corrupt save data (broken)", "Warning: progress count after loading: 2" }, host.Log);
                Assert.True(PersistentBuildProgress.IsCompleted("tower"));
                // bridge:0 is read as not completed.
                Assert.False(PersistentBuildProgress.IsCompleted("bridge"));
                // Reset clears the static progress so later tests start empty.
                PersistentBuildProgress.ResetAll();
                Directory.Delete(EngineHost.PersistentDataPath, true);
            }
        }

        [Fact]
        public void VolumeNodesMuteAndUnmuteTheWindowsAudioDevice()
        {
            using (Host host = new Host())
            {
                // The speakers' endpoint volume is static, so its mute state is set to false
                // first.
                WindowsCoreAudio.AudioEndpointVolume speakers = WindowsCoreAudio.MMDevice.Speakers.AudioEndpointVolume;
                speakers.Mute = false;
                string mute = Node("VolumeControl.CytaZa.VolumeControlCallMuteSystemSounds", 2, "onFinished=T:3") + Log(3, "muted");
                string os = SystemInfo.operatingSystem;
                try
                {
                    // Only the Windows player on Windows 10 mutes; Android and the Windows XP
                    // string leave the sound on. The node still finishes and logs "muted" in every
                    // case.
                    foreach (var (platform, system, muted) in new[] { (RuntimePlatform.Android, "Android OS 9", false), (RuntimePlatform.WindowsPlayer, "Windows XP Service Pack 3", false),
                        (RuntimePlatform.WindowsPlayer, "Windows 10  (10.0.19045) 64bit", true) })
                    {
                        EngineHost.Platform = platform;
                        SystemInfo.operatingSystem = system;
                        Script(mute);
                        Host.Frames(1);
                        Assert.Equal(muted, speakers.Mute);
                    }
                    EngineHost.Platform = RuntimePlatform.WindowsEditor;
                    // The unmute node is run on the Windows editor platform and turns the speakers
                    // back on.
                    Script(Node("VolumeControl.VolumeControlCallUnmuteSound", 2));
                    Host.Frames(1);
                    Assert.False(speakers.Mute);
                    Assert.Equal(new[] { "muted", "muted", "muted" }, host.Log);
                }
                finally { SystemInfo.operatingSystem = os; }
            }
        }
        #endregion

        #region UI helpers.
        /// <summary>
        /// Makes a UI graphic of the given square size centred at x, y, so pointer tests can aim
        /// inside or just outside its edges.
        /// </summary>
        private static T Element<T>(string name, float x, float y, float size) where T : Graphic
        {
            T element = new GameObject(name).AddComponent<T>();
            element.rectTransform.sizeDelta = new Vector2(size, size);
            element.transform.position = new Vector3(x, y, 0f);
            return element;
        }

        /// <summary>
        /// The pointer node follows onTrue when the mouse is over the target as seen by UI
        /// raycasts, and onFalse otherwise.
        /// </summary>
        [Fact]
        public void PointerOverUiNodeSeesRaycastTargetsButNotIgnoredOnes()
        {
            using (Host host = new Host())
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                // Play is 50 wide at (100, 100), reaching from 75 to 125, and Cover is 200 wide on
                // top of it.
                Image play = Element<Image>("Play", 100f, 100f, 50f), cover = Element<Image>("Cover", 100f, 100f, 200f);
                cover.gameObject.AddComponent<GraphicIgnoreRaycast>();
                // RaycastAgainstRect is a graphic that catches raycasts over its rectangle.
                RaycastAgainstRect catcher = Element<RaycastAgainstRect>("Catcher", 400f, 100f, 100f);
                string over = Node("IsPointerOverUIElementScriptAction", 2, "gameObj=@target", "onTrue=T:3", "onFalse=T:4") + Log(3, "over") + Log(4, "not over");
                // Worked cases: (110, 90) is inside Play, and (130, 90) is 30 to the right of its
                // centre, beyond its half width of 25. Cover is ignored even at its centre. (440,
                // 60) lies within the 50 half width of the Catcher at (400, 100).
                foreach (var (target, mouse) in new[] { (play, new Vector3(110f, 90f)), (play, new Vector3(130f, 90f)), (cover, new Vector3(100f, 100f)), ((Graphic)catcher, new Vector3(440f, 60f)) })
                {
                    EngineHost.MousePosition = mouse;
                    Script(over, ("target", target.gameObject));
                    Host.Frames(1);
                }
                Assert.Equal(new[] { "over", "not over", "not over", "over" }, host.Log);
            }
        }

        [Fact]
        public void FakedSubmitMiBoxEnterAndAutoSelectingToggleWork()
        {
            using (Host host = new Host())
            {
                EventSystem events = new GameObject("EventSystem").AddComponent<EventSystem>();
                Button button = new GameObject("Ok").AddComponent<Button>();
                button.onClick.AddListener(() => Debug.Log("clicked"));
                // The entrypoint triggers only the "ready" log. The MiBox event node starts its
                // own chain, in which a fake submit presses the OK button and then logs.
                Script(Log(2, "ready") + Node("MiBoxEnterKeyScriptEvent", 5, "event=1", "onEvent=T:6") + Node("ButtonFakeSubmit", 6, "button=@ok", "onFinished=T:7") + Log(7, "submitted"), ("ok", button));
                Host.Frames(1);
                // Return does not raise the MiBox enter event.
                Press(KeyCode.Return);
                Assert.Equal(new[] { "ready" }, host.Log);
                // Key code 10 raises the event, the faked submit invokes the button's onClick, and
                // then the chain logs "submitted".
                Press((KeyCode)10);
                Assert.Equal(new[] { "ready", "clicked", "submitted" }, host.Log);

                ToggleAutoSelect toggle = new GameObject("Sound").AddComponent<ToggleAutoSelect>();
                toggle.Select();
                // Selecting the toggle turns it on and makes it the event system's selected
                // object.
                Assert.True(toggle.isOn);
                Assert.Same(toggle.gameObject, events.currentSelectedGameObject);
                // Selecting it again while it is already selected leaves it on.
                toggle.Select();
                Assert.True(toggle.isOn);
                button.Select();
                // Selecting it again after another element was selected flips it, here from on to
                // off.
                toggle.Select();
                Assert.False(toggle.isOn);
            }
        }
        #endregion

        #region Scenes and actors.
        /// <summary>
        /// GameBaseInstance keeps the first root. Any later one, whether in the same scene or after
        /// a scene load, destroys its own GameObject.
        /// </summary>
        [Fact]
        public void GameBaseInstanceKeepsOneRootAcrossSceneLoads()
        {
            using (Host host = new Host())
            {
                GameObject first = new GameObject("Base"), second = new GameObject("Base");
                first.AddComponent<GameBaseInstance>();
                second.AddComponent<GameBaseInstance>();
                // Unity's == on a destroyed object returns true for null, which is how the removed
                // duplicate is detected.
                Assert.True(second == null);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Level2");
                Host.Frames(1);
                GameObject third = new GameObject("Base");
                third.AddComponent<GameBaseInstance>();
                // The first root is still the one found by name after the scene load.
                Assert.Same(first, GameObject.Find("Base"));
                Assert.True(first != null && third == null);
            }
        }

        /// <summary>
        /// The node looks up an actor by name through ScriptActorLink, then finds an AudioClip by
        /// name in that actor's ActorAudioBank, here on a child object.
        /// </summary>
        [Fact]
        public void GetAudioClipNodeFindsAClipByNameInTheActorsBank()
        {
            using (Host host = new Host())
            {
                GameObject bada = new GameObject("Bada"), voice = new GameObject("Voice");
                voice.transform.parent = bada.transform;
                Host.Add<ScriptActorLink>(bada, ("actorName", "Bada"));
                ActorAudioBank bank = voice.AddComponent<ActorAudioBank>();
                // The bank's list is private and its element type is read from the list's generic
                // argument, so entries are created and filled by reflection.
                IList list = Get<IList>(bank, "actorAudioList");
                foreach (string name in new[] { "hello", "bye" })
                {
                    // Passing true lets Activator use a non-public constructor.
                    object data = Activator.CreateInstance(list.GetType().GetGenericArguments()[0], true);
                    Host.Set(data, "Clip", AudioClip.Create("audio_bada_" + name, 44100, 1, 44100, false));
                    Host.Set(data, "Name", name);
                    list.Add(data);
                }
                Host.Frames(1);
                string get = Node("ActorAudioBankNode", 2, "actor=actor:Bada", "audioName=\"bye\"", "onFinished=T:3") + Log(3, "clip {0}", "2_result", "4")
                    + Node("ActorAudioBankNode", 4, "actor=actor:Bada", "audioName=\"nope\"", "onFinished=T:5") + Log(5, "none {0}", "4_result");
                Host.Run(Host.Asset("<actor name=\"Bada\">\n<stage index=0 name=\"Main\">\n" + Node("CytaZa.StageEntrypointScriptEvent", 1, "onEvent=T:2") + get + "</stage>\n"));
                Host.Frames(1);
                // A found clip prints with Unity's name and type format; a missing name gives an
                // empty result, so the second line ends with a space.
                Assert.Equal(new[] { "clip audio_bada_bye (UnityEngine.AudioClip)", "none " }, host.Log);
            }
        }
        #endregion
    }
}
