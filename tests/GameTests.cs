using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CytaZa;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The game's own scripts and effects (012): each component on GameObjects, each node in a script, frames run by the stand-in.</summary>
    public class GameTests
    {
        #region Helpers.
        private static string Node(string type, ulong id, params string[] lines)
        {
            return "{\ntype=" + type + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        private static string Log(ulong id, string message, string arg = null)
        {
            return Node("CytaZa.PrintLogArgScriptAction", id, "message=\"" + message + "\"", "arg=" + (arg ?? "null"));
        }

        /// <summary>A script: its entrypoint triggers node 2; objects are library variables set by the holder as a scene would (obj:n).</summary>
        private static ScriptComponent Script(string nodes, params (string name, Object value)[] objects)
        {
            string library = "<library>\n" + string.Concat(objects.Select(o => "<variable name=\"" + o.name + "\" type=" + o.value.GetType().FullName + " public=1>null</variable>\n")) + "</library>\n";
            string body = library + "<stage index=0 name=\"Main\">\n" + Node("CytaZa.StageEntrypointScriptEvent", 1, "onEvent=T:2") + nodes + "</stage>\n";
            return Host.AddHolder<ScriptComponent>(new GameObject("holder"), Host.Asset(body),
                ("serializedObjects", objects.Select(o => o.value).ToArray()),
                ("serializedProps", objects.Select((o, i) => new ScriptComponent.SerializedProperty(o.name, "obj:" + i)).ToArray()));
        }

        /// <summary>Adds a component with its saved fields set before its Awake, as a scene would.</summary>
        private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            T component = go.AddComponent<T>();
            foreach (var (field, value) in fields) Host.Set(component, field, value);
            go.SetActive(active);
            return component;
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static Camera MainCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }

        private static void Press(KeyCode key)
        {
            EngineHost.SetKey(key, true);
            Host.Frames(1);
            EngineHost.SetKey(key, false);
            Host.Frames(1);
        }
        #endregion

        #region Screen effects.
        [Fact]
        public void FadeScreenNodeFadesToAColourWaitingThenFromACapturedFrame()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Add<EffectsConsole>(cam.gameObject);
                Script(Node("EffectsFadeNode", 2, "blocking=true", "fadeIn=true", "fadeLength=0.5", "fadeToColor=true", "color=(1, 0, 0, 1)", "onFinished=T:3,4")
                    + Log(3, "faded") + Node("EffectsFadeNode", 4, "fadeIn=false", "capture=true", "fadeLength=0.5", "onFinished=T:5") + Log(5, "back"));
                Host.Frames(1);
                EffectsFade fade = cam.GetComponent<EffectsFade>();
                Material m = fade.materialReference;
                Assert.Equal(1f, m.GetFloat("_IsFadeColor"));
                Assert.Equal(Color.red, m.GetColor("_FadeColor"));

                // The console enables the fade from the next frame; the alpha climbs over the half second, then the flow goes on.
                Host.Frames(16);
                Assert.InRange(m.GetFloat("_Alpha"), 0.45f, 0.55f);
                Assert.True(fade.enabled);
                Assert.Empty(host.Log);
                Host.Frames(16);
                Assert.Equal(new[] { "faded", "back" }, host.Log);
                Assert.Equal(0f, m.GetFloat("_IsFadeColor"));
                Assert.IsType<RenderTexture>(m.GetTexture("_Screenshot"));
                Assert.InRange(m.GetFloat("_Alpha"), 0.9f, 0.99f);
                Host.Frames(30);
                Assert.Equal(0f, m.GetFloat("_Alpha"));
                Assert.False(fade.enabled);
            }
        }

        [Fact]
        public void ColorgradeNodeBlendsTwoLookupTexturesAndBloomAndPostProcessTheCameraImage()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                Add<EffectsConsole>(cam.gameObject, ("isAmplify", true));
                EffectsPost post = Add<EffectsPost>(cam.gameObject, ("feed", 0.7f));
                Texture2D warm = new Texture2D(1024, 32), cold = new Texture2D(1024, 32);
                Script(Node("EffectsGradingNode", 2, "weightInput=1.5", "LUT0=@warm", "LUT1=@cold"), ("warm", warm), ("cold", cold));
                Host.Frames(2);

                EffectsGrading grading = cam.GetComponent<EffectsGrading>();
                Assert.Same(grading, EffectsGrading.grading);
                Assert.True(grading.enabled);
                Material cache = Get<Material>(grading, "materialBlendCache"), blend = Get<Material>(grading, "materialBlend");
                Assert.Equal(1f, cache.GetFloat("_lerpAmount"));
                Assert.Same(warm, cache.GetTexture("_RgbTex"));
                Assert.Same(cold, cache.GetTexture("_LerpRgbTex"));
                RenderTexture lut = (RenderTexture)blend.GetTexture("_RgbBlendCacheTex");
                Assert.Equal((1024, 32, true), (lut.width, lut.height, lut.IsCreated()));

                EffectsBloom bloom = cam.GetComponent<EffectsBloom>();
                Assert.Equal(new Vector4(0f, 0f, 0.5f, 0.06f), bloom.material.GetVector("_Parameter"));
                RenderTexture blurred = (RenderTexture)bloom.material.GetTexture("_Bloom");
                Assert.Equal((480, 270), (blurred.width, blurred.height));
                float texel = 1f / 1080f * 1.4f * 4f * (1080f / 1024f);
                Assert.Equal(new Vector4(0f, 0.5f * texel, 0f, -0.5f * texel), bloom.material.GetVector("_OffsetsB"));
                Assert.Equal(0.7f, Get<Material>(post, "material").GetFloat("_Alpha"));
                Assert.Empty(host.Log);
            }
        }

        [Fact]
        public void ConsoleCollectsTheLogTogglesEffectsOnItsHotkeysChangesResolutionAndPrintsTheSystem()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                EffectsConsole console = Add<EffectsConsole>(cam.gameObject);
                Host.Frames(1);
                Assert.Null(cam.GetComponent<EffectsConsoleGUI>());
                Assert.False(cam.GetComponent<EffectsGrading>().enabled);
                Assert.True(cam.GetComponent<EffectsBloom>().enabled);

                Press(KeyCode.BackQuote);
                EffectsConsoleGUI gui = cam.GetComponent<EffectsConsoleGUI>();
                Assert.Same(console, gui.parent);
                Assert.Contains(host.Log, l => l.StartsWith("Warning: " + SystemInfo.operatingSystem + "\nCpu ("));
                Assert.Contains(host.Log, l => l.StartsWith("GpuName Stand-in GPU\nGpuType OpenGLCore"));
                Assert.Contains("Alpha8\nARGB4444\nRGB24\nRGBA32\nARGB32\nR16\nBGRA32\nDXT1\nDXT5\nDXT1Crunched\nDXT5Crunched", host.Log);
                Assert.Equal(new Rect(1157, 5, 758, 962), console.windowRect);

                int seen = host.Log.Count;
                host.Log.Clear();
                foreach (KeyCode key in new[] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.KeypadMinus, KeyCode.KeypadMinus }) Press(key);
                Assert.Equal(new[] { "Amplify True", "Bloom False", "Fade False", "95% of init", "90% of init" }, host.Log);
                Assert.True(cam.GetComponent<EffectsGrading>().enabled);
                Assert.False(cam.GetComponent<EffectsBloom>().enabled);
                Assert.Equal((1728, 972), (Screen.width, Screen.height));
                Assert.Equal(new Rect(1041, 5, 682, 865), console.windowRect);
                Assert.Equal(seen + 5, Get<System.Collections.IList>(console, "logs").Count);
                Press(KeyCode.KeypadMultiply);
                Assert.Equal(0, Get<System.Collections.IList>(console, "logs").Count);

                Press(KeyCode.Backslash);
                Assert.Null(cam.GetComponent<EffectsConsoleGUI>());
                Press(KeyCode.Q);
                Assert.True(cam.GetComponent<EffectsGrading>().enabled);
            }
        }

        [Fact]
        public void LowGraphicsMemoryStartsTheConsoleAtLowResolutionWithoutBloom()
        {
            using (Host host = new Host())
            {
                Camera cam = MainCamera();
                SystemInfo.graphicsMemorySize = 256;
                try
                {
                    Add<EffectsConsole>(cam.gameObject, ("isBloom", true), ("isAmplify", true));
                    Host.Frames(2);
                }
                finally { SystemInfo.graphicsMemorySize = 2048; }
                Assert.Equal(new[] { "55% of init" }, host.Log);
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
                CalmDebug debug = Add<CalmDebug>(new GameObject("debug"), ("fpsTarget", 30));
                Host.Frames(120);
                Assert.Equal(30, Application.targetFrameRate);
                Assert.Equal(60, Get<int>(debug, "fps"));
                debug.fpsTarget = 5;
                EngineHost.DeltaTime = 1f / 20f;
                Host.Frames(120);
                Assert.Equal(30, Application.targetFrameRate);
                Assert.Equal(20, Get<int>(debug, "fps"));
            }
        }
        #endregion
    }
}
