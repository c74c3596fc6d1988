/*
 * Tests the core scripting runtime end to end, using the Host helper to run frames, collect log
 * output and build text assets. One group of tests runs scripts in scene holders: ScriptComponent,
 * ScriptActivator, a standalone program entry point, and stage exits and navigation. The other
 * group parses script text, writes it back out and checks that the graph survives the round trip.
 * That graph includes variables, functions, comments, port bindings, node warnings and nodes whose
 * types are unknown. Editor-mode tests set the EngineHost flags before they parse.
 */
using System;
using System.IO;
using CytaZa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The core's jobs: running a script, the standalone activator, stages and saving.</summary>
    public class CoreRunTests
    {
        /// <summary>
        /// A three-step script: entrypoint, log "first", a 0.25 pause, then log "second". Several
        /// tests reuse it and count the log lines to see how far each holder has got.
        /// </summary>
        private const string LogWaitLog = @"<stage index=0 name=""Main"">
{
type=CytaZa.StageEntrypointScriptEvent
id=1
onEvent=T:2
}
{
type=CytaZa.PrintLogScriptAction
id=2
message=""first""
onFinished=T:3
}
{
type=CytaZa.PauseScriptAction
id=3
pauseTime=0.25
onFinished=T:4
}
{
type=CytaZa.PrintLogScriptAction
id=4
message=""second""
}
</stage>";

        [Fact]
        public void ScriptComponentRunsItsScriptFromTheEntrypointThroughAWait()
        {
            using (Host host = new Host())
            {
                TextAsset asset = Host.Asset(LogWaitLog);
                // Two holders are made from the same asset. Each holder's output shows up as its
                // own entry in host.Log, which is why the counts below double.
                ScriptComponent a = Host.Run(asset, "a");
                ScriptComponent b = Host.Run(asset, "b");

                // Awake compiled a copy per holder from one cached parse; the first frame runs the entrypoint's flow up to the wait.
                Assert.NotSame(a.Script, b.Script);
                // Both copies carry the same Guid. ScriptManager therefore resolves them to one
                // registered script, even though each holder owns a separate instance.
                Assert.Same(ScriptManager.FindScript(a.Script.Guid), ScriptManager.FindScript(b.Script.Guid));
                Assert.True(a.Script.IsActive);
                // Nothing is logged until a frame runs, so Awake alone does not start execution.
                Assert.Empty(host.Log);
                Host.Frames(1);
                Assert.Equal(new[] { "first", "first" }, host.Log);

                // After 10 frames in total the 0.25 pause is still running. After 20 frames it has
                // ended and each holder logs "second" once.
                Host.Frames(9);
                Assert.DoesNotContain("second", host.Log);
                Host.Frames(10);
                Assert.Equal(new[] { "first", "first", "second", "second" }, host.Log);
                // The script stays active after its last node has finished, because stage Main
                // never exits.
                Assert.True(a.Script.IsActive);
            }
        }

        [Fact]
        public void ScriptActivatorActivatesAtStartOrOnRequestAndCanSurviveASceneLoad()
        {
            using (Host host = new Host())
            {
                // "waiting" is set not to activate at start and to survive scene changes.
                // "starting" keeps the defaults, so only it logs on the first frame.
                ScriptActivator waiting = Host.AddHolder<ScriptActivator>(new GameObject("waiting"), Host.Asset(LogWaitLog),
                    ("activateAtStart", false), ("dontDestroyOnSceneChange", true));
                ScriptActivator starting = Host.AddHolder<ScriptActivator>(new GameObject("starting"), Host.Asset(LogWaitLog));
                Host.Frames(1);

                Assert.True(starting.Script.IsActive);
                Assert.False(waiting.Script.IsActive);
                Assert.Equal(new[] { "first" }, host.Log);

                // Activate takes effect at once, but its first log line only appears after the
                // next frame.
                waiting.Activate();
                Assert.True(waiting.Script.IsActive);
                Host.Frames(1);
                Assert.Equal(new[] { "first", "first" }, host.Log);
                waiting.Deactivate();
                Assert.False(waiting.Script.IsActive);

                SceneManager.LoadScene("Other");
                Host.Frames(1);
                // UnityEngine.Object overloads ==, so a destroyed component compares equal to
                // null. These checks show that only the holder set to survive the scene change
                // still exists.
                Assert.True(waiting != null);
                Assert.True(starting == null);
            }
        }

        [Fact]
        public void TheStartFollowsItsScriptAcrossALevelLoadAndRefusesABadFrameLimit()
        {
            using (Host host = new Host())
            {
                // A unique temp file keeps runs from clashing. The finally block deletes it even
                // when an assertion fails.
                string file = Path.Combine(Path.GetTempPath(), "CoreRunTests-" + Guid.NewGuid() + ".txt");
                // The log-wait-log script with a level load in place of its wait.
                File.WriteAllText(file, Host.Asset(LogWaitLog.Replace("\r", "").Replace("PauseScriptAction\nid=3\npauseTime=0.25\nonFinished",
                    "ApplicationCallLoadLevelName\nid=3\nlevelName=\"Level2\"\nasynchronous=false\nafterLoaded")).text);
                try
                {
                    // The load destroys the holder; the script goes on in the background and the start runs it to its end.
                    Assert.Equal(0, Example.Program.Main(new[] { file }));
                    Assert.Equal(new[] { "first", "second" }, host.Log);
                    // Adding a second argument, "abc", makes Main return 2.
                    Assert.Equal(2, Example.Program.Main(new[] { file, "abc" }));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void StagesExitNavigateResetTheirVariablesAndTheScriptEndsAfterTheLast()
        {
            using (Host host = new Host())
            {
                // Stage A declares a local count of 5 and exits. Stage B logs "B" and navigates
                // back to stage 0.
                ScriptComponent looping = Host.Run(Host.Asset(@"<stage index=0 name=""A"">
<localvar name=""count"" type=System.Int32 public=1>5</localvar>
{
type=CytaZa.StageEntrypointScriptEvent
id=1
onEvent=T:2
}
{
type=CytaZa.PrintLogArgScriptAction
id=2
message=""A {0}""
arg=@count
onFinished=T:3
}
{
type=CytaZa.StageExitScriptAction
id=3
}
</stage>
<stage index=1 name=""B"">
{
type=CytaZa.StageEntrypointScriptEvent
id=1
onEvent=T:2
}
{
type=CytaZa.PrintLogScriptAction
id=2
message=""B""
onFinished=T:3
}
{
type=CytaZa.NavigateStageScriptActipn
id=3
stageIndex=0
}
</stage>"));
                // A's exit moves on to B at once; B's navigation back to A runs on the next frame.
                Host.Frames(1);
                // One frame covers A, its exit and B's log, but not the navigation back to A.
                Assert.Equal(new[] { "A 5", "B" }, host.Log);
                // Setting count to 9 checks the reset: the next entry into A prints "A 5", not "A
                // 9".
                looping.Script.GetStage(0).FindVariable<int>("count").Value = 9;
                Host.Frames(2);
                // Each entry into stage A puts its local variable back to the value in the file.
                Assert.Equal(new[] { "A 5", "B", "A 5", "B" }, host.Log);
                Assert.True(looping.Script.IsActive);

                // Here the script has a single stage that exits straight away. With no stage after
                // it, the script ends.
                ScriptComponent ending = Host.Run(Host.Asset(@"<stage index=0 name=""Only"">
{
type=CytaZa.StageEntrypointScriptEvent
id=1
onEvent=T:2
}
{
type=CytaZa.StageExitScriptAction
id=2
}
</stage>"));
                // The Script is kept in a local before the frames run, so its state can still be
                // checked after the component is disabled.
                Script script = ending.Script;
                Host.Frames(3);
                Assert.False(script.IsActive);
                Assert.False(ending.enabled);
            }
        }

        private const string Saved = @"<script guid=0f3c8a52-3c5e-4a8e-9b0e-6f1d2a7b9c41>
<actor name=""Actors/Hero"">
<library>
<variable name=""Texts/greeting"" type=System.String public=1>""Hi \""there\""""</variable>
<variable name=""speed"" type=System.Single public=0>2.5</variable>
<function name=""Helpers/Twice"" public=""1"">
{
type=CytaZa.FunctionEntryScriptEvent
id=1
pos=(100, 100)
event=1
automaticExit=true
}
</function>
</library>
<stage index=0 name=""Main"">
<localvar name=""pos"" type=UnityEngine.Vector3 public=1>(1, 2, 3)</localvar>
<comment type=box pos=(10, 20) col=(0, 1, 0, 1) tex=(1, 1, 1, 1) size=(200, 100)>
A comment
</comment>
{
type=CytaZa.StageEntrypointScriptEvent
id=1
pos=(150, 100)
event=1
onEvent=T:2,5
}
{
type=CytaZa.PrintLogArgScriptAction
id=2
pos=(350, 100)
executeMode=ExecuteOnAll
message=@greeting
arg=4_arg1
logLevel=Warning
}
{
type=CytaZa.ScriptMessageScriptEvent
id=4
pos=(150, 300)
event=1
messageName=""Hello""
arg1Type=type:System.Int32
}
{
type=Game.Missing.SparkleScriptAction
id=5
pos=(350, 300)
sparkles=12
target=4_arg1
onFinished=T:6
onSparkle=T:
}
{
type=CytaZa.NavigateStageScriptActipn
id=6
pos=(550, 300)
stageIndex=0
}
</stage>
</script>
";

        /// <summary>
        /// Builds a fresh Script and fills it from text with Parse, so tests can look at the graph
        /// without a holder.
        /// </summary>
        private static Script ParseEditable(string text)
        {
            Script script = new Script(false, false, Guid.Empty, "saved", "saved");
            script.Parse(new StringReader(text));
            return script;
        }

        /// <summary>
        /// Serializes through a ScriptWriter over a StringWriter and returns the text.
        /// Write(ParseEditable(x)) is the round trip these tests compare.
        /// </summary>
        private static string Write(Script script)
        {
            StringWriter text = new StringWriter();
            using (ScriptWriter writer = new ScriptWriter(text)) script.Serialize(writer, true);
            return text.ToString();
        }

        [Fact]
        public void SerializeWritesWhatParseReadsBackIntoTheSameGraph()
        {
            using (Host host = new Host())
            {
                EngineHost.IsEditor = true;
                EngineHost.IsPlaying = false;
                Script script = ParseEditable(Saved);
                string written = Write(script);
                Script again = ParseEditable(written);
                // The second write is compared with the first write, not with Saved. Writing
                // changes some input text, such as the class name checked further down, so only
                // the output has to be stable.
                Assert.Equal(written, Write(again));

                // The variable is found by its bare name without its "Texts/" folder, and the
                // escaped quotes in the value are decoded.
                Assert.Equal("Hi \"there\"", again.FindVariable<string>("greeting").Value);
                Assert.False(again.FindVariable("speed").IsPublic);
                Assert.Equal("Helpers", again.FindFunction("Twice").Path);
                Assert.Equal("Actors", again.FindActor("Hero").Path);
                ScriptStage stage = again.GetStage(0);
                Assert.Equal(new Vector3(1, 2, 3), stage.FindVariable<Vector3>("pos").Value);
                Assert.Equal("A comment", Assert.Single(stage.Comments).Text);

                ScriptAction log = (ScriptAction)stage.FindNode(2);
                Assert.Equal(ScriptAction.ExecuteModes.ExecuteOnAll, log.ExecuteMode);
                Assert.Same(again.FindVariable("greeting"), log.FindInputPort("message").GetBoundVariable());
                Assert.Same(stage.FindNode(4).FindOutputPort("arg1", typeof(int)), log.FindInputPort("arg").GetBoundPort());
                // A null type still finds arg1. Its type, int, comes from
                // arg1Type=type:System.Int32 on node 4.
                Assert.Equal(typeof(int), stage.FindNode(4).FindOutputPort("arg1", null).OutputType);
                Assert.Equal(DebugLogLevels.Warning, log.FindInputPort("logLevel").GetDefaultValue());
                // onEvent=T:2,5 gives the entrypoint's first trigger port two targets.
                Assert.Equal(2, stage.FindNode(1).TriggerPorts[0].TriggerCount);

                // A copy, as each holder gets, keeps the functions in their folders.
                Assert.Equal("Helpers", again.MakeACopy().FindFunction("Twice").Path);
            }
        }

        [Fact]
        public void AnActionsWarningsAreNotItsErrors()
        {
            using (Host host = new Host())
            {
                // The only node here has a negative pauseTime, and no entrypoint or trigger leads
                // to it. It therefore reports one error and one separate warning.
                Script script = ParseEditable(@"<script guid=6f0f1a2b-0000-4000-8000-000000000001>
<stage index=0 name=""Main"">
{
type=CytaZa.PauseScriptAction
id=1
pauseTime=-1
}
</stage>
</script>");
                // EvaluateErrors and EvaluateWarnings each return true when they find something
                // and put their text in the out parameter.
                ScriptNode pause = script.GetStage(0).FindNode(1);
                string text;
                Assert.True(pause.EvaluateErrors(out text));
                Assert.Equal("[pauseTime] The value cannot be negative.", text);
                Assert.True(pause.EvaluateWarnings(out text));
                Assert.Equal("The action is never executed.", text);
            }
        }

        [Fact]
        public void UnknownNodesKeepTheirTypeAndPortsAndOldClassNamesLoadAsTheNewClass()
        {
            using (Host host = new Host())
            {
                EngineHost.IsEditor = true;
                EngineHost.IsPlaying = false;
                Script script = ParseEditable(Saved);
                ScriptStage stage = script.GetStage(0);

                ScriptNode unknown = stage.FindNode(5);
                Assert.IsType<UnknownScriptAction>(unknown);
                // The unknown node keeps its input as the raw text "12".
                Assert.Equal("12", unknown.FindInputPort("sparkles").GetDefaultValue());
                Assert.Same(stage.FindNode(4), unknown.FindInputPort("target").GetBoundPort().ParentNode);
                Assert.Same(stage.FindNode(6), Assert.Single(unknown.FindTriggerPort("onFinished").TriggerActions));
                Assert.NotNull(unknown.FindTriggerPort("onSparkle"));
                // The class name NavigateStageScriptActipn in the text loads as
                // NavigateStageScriptAction.
                Assert.IsType<NavigateStageScriptAction>(stage.FindNode(6));

                string written = Write(script);
                // On write, the unknown node's type name, literal value and binding are written
                // back unchanged, and node 6 is written under the class it loaded as.
                Assert.Contains("type=Game.Missing.SparkleScriptAction", written);
                Assert.Contains("sparkles=12", written);
                Assert.Contains("target=4_arg1", written);
                Assert.Contains("type=CytaZa.NavigateStageScriptAction", written);

                // An unknown node's output that another node reads, where its input of that name is bound to a variable, loads in a holder.
                ScriptComponent holder = Host.Run(Host.Asset(@"<library>
<variable name=""v"" type=System.Int32 public=1>4</variable>
</library>
<stage index=0 name=""Main"">
{
type=Game.Missing.SparkleScriptAction
id=5
sparkles=@v
}
{
type=CytaZa.PrintLogArgScriptAction
id=2
message=""{0}""
arg=5_sparkles
}
</stage>"));
                // An enabled holder means that loading and compiling the unknown node's bound
                // input succeeded.
                Assert.True(holder.enabled);
            }
        }
    }
}
