/*
 * Tests a script runtime's jobs by building script text from small string helpers, loading it into
 * holder components through the Host test harness, stepping frames, and comparing the lines the
 * harness captured in host.Log. Node, Stage, Var, Log and Entry compose the text format: each node
 * is a brace block with a type, an id and fields, flow links are written "T:" followed by target
 * ids, a node output is referenced as "id_field" and a variable as "@name". Each test opens a Host
 * in a using block and sets any engine flags it needs through EngineHost. It then checks the order
 * and content of log entries, including the warnings and errors that the runtime itself logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CytaZa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The core's other jobs, each through a script file run by a ScriptComponent, then the rules they rest on.</summary>
    public class CoreJobsTests
    {
        #region Script text helpers.
        /// <summary>
        /// Builds one node block with the type name prefixed by the CytaZa namespace, then the id,
        /// then each field line. For example, Node("X", 3, "a=1") yields
        /// "{\ntype=CytaZa.X\nid=3\na=1\n}\n". An empty string in lines still produces a blank
        /// line.
        /// </summary>
        private static string Node(string type, ulong id, params string[] lines)
        {
            return "{\ntype=CytaZa." + type + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        /// <summary>A log node: "message" with its argument (an output "node_field", a variable "@name" or a literal).</summary>
        private static string Log(ulong id, string message, string arg = null, string next = null)
        {
            // A null arg is written as the literal text null. When next is given it becomes an
            // onFinished link to that id list, such as "4,8"; otherwise an empty line is passed to
            // Node.
            return Node("PrintLogArgScriptAction", id, "message=\"" + message + "\"", "arg=" + (arg ?? "null"), next != null ? "onFinished=T:" + next : "");
        }

        /// <summary>
        /// Wraps node text in a stage element whose name is "S" plus the index. The body pieces are
        /// concatenated unchanged, so each must end with its own newline, as Node's output does.
        /// </summary>
        private static string Stage(int index, params string[] body)
        {
            return "<stage index=" + index + " name=\"S" + index + "\">\n" + string.Concat(body) + "</stage>\n";
        }

        /// <summary>
        /// The type is written unquoted and isPublic as a number: 1 by default, 0 for a private
        /// variable. The value is raw text, so a string value must carry its own quotes, as in
        /// "\"hello\"".
        /// </summary>
        private static string Var(string name, string type, string value, int isPublic = 1)
        {
            return "<variable name=\"" + name + "\" type=" + type + " public=" + isPublic + ">" + value + "</variable>\n";
        }

        /// <summary>
        /// The stage entry event always takes id 1. next is a comma-separated list of target ids,
        /// and an empty string gives "onEvent=T:" with no targets, which the error and actor tests
        /// use for stages that start nothing.
        /// </summary>
        private static string Entry(string next)
        {
            return Node("StageEntrypointScriptEvent", 1, "onEvent=T:" + next);
        }
        #endregion

        [Fact]
        public void UnityCallbacksFireTheirEventNodes()
        {
            using (Host host = new Host())
            {
                // Each OnUnity* event logs its name and, where it has one, its output.
                string[] events = ("Awake Start Enable Disable Destroy Update LateUpdate FixedUpdate:deltaTime ApplicationFocus:focusStatus ApplicationPause:pauseStatus "
                    + "ApplicationQuit SceneLoaded:mode SceneUnloaded:scene DrawGizmos DrawGizmosSelected CollisionEnter:collision CollisionStay:collision "
                    + "CollisionExit:collision CollisionEnter2D:collision CollisionStay2D:collision CollisionExit2D:collision TriggerEnter:other "
                    + "TriggerStay:other TriggerExit:other TriggerEnter2D:other TriggerStay2D:other TriggerExit2D:other").Split(' ');
                // The entry event has no links; every log here comes from the OnUnity* event nodes
                // added below.
                StringBuilder body = new StringBuilder(Node("StageEntrypointScriptEvent", 1));
                for (int i = 0; i < events.Length; i++)
                {
                    // Event i takes id 10 + 2i and its log node takes the next id. For example,
                    // FixedUpdate at index 7 gets event 24 and log 25, whose argument is the
                    // output "24_deltaTime".
                    ulong evt = (ulong)(10 + 2 * i);
                    string[] parts = events[i].Split(':');
                    body.Append(Node("OnUnity" + parts[0] + "ScriptEvent", evt, "onEvent=T:" + (evt + 1)));
                    // Events without an output name after the colon log with a null argument.
                    // "{0}" then renders empty, which is why the asserts expect a trailing space,
                    // as in "Awake ".
                    body.Append(Log(evt + 1, parts[0] + " {0}", parts.Length > 1 ? evt + "_" + parts[1] : null));
                }
                GameObject go = new GameObject("holder");
                // Keeping the holder across loads lets it stay alive through the LoadScene below,
                // so SceneLoaded, and later Disable and Destroy, still reach its script.
                Object.DontDestroyOnLoad(go);
                Host.AddHolder<ScriptComponent>(go, Host.Asset(Stage(0, body.ToString())));
                // Adding the holder runs only Awake; the other callbacks wait for the first frame.
                Assert.Equal(new[] { "Awake " }, host.Log);

                // With DeltaTime set to the fixed step, the next frame is expected to run one
                // FixedUpdate, which logs its deltaTime as 0.02.
                EngineHost.DeltaTime = Time.fixedDeltaTime;
                Host.Frames(1);
                // The expected order within the first frame is Enable, Start, then FixedUpdate,
                // Update and LateUpdate.
                Assert.Equal(new[] { "Awake ", "Enable ", "Start ", "FixedUpdate 0.02", "Update ", "LateUpdate " }, host.Log);

                EngineHost.SetApplicationFocus(false);
                EngineHost.SetApplicationPause(true);
                Collision hit = new Collision(new GameObject("wall").AddComponent<Collider>(), Vector3.up);
                Collider2D zone = new GameObject("zone").AddComponent<Collider2D>();
                foreach (string phase in new[] { "Enter", "Stay", "Exit" })
                {
                    // SendMessage invokes the named Unity callback on the holder directly, so each
                    // collision and trigger phase fires without any physics running.
                    go.SendMessage("OnCollision" + phase, hit);
                    go.SendMessage("OnCollision" + phase + "2D", new Collision2D(zone, null, Vector2.zero));
                    go.SendMessage("OnTrigger" + phase, hit.collider);
                    go.SendMessage("OnTrigger" + phase + "2D", zone);
                }
                go.SendMessage("OnDrawGizmos");
                go.SendMessage("OnDrawGizmosSelected");
                // Quit and the scene load only raise their events; the frame that follows lets the
                // script run the logs they triggered.
                Application.Quit();
                SceneManager.LoadScene("Other");
                Host.Frames(1);
                // The object is destroyed and another frame is stepped, so Disable and Destroy are
                // the last two log entries, as checked at the end.
                Object.Destroy(go);
                Host.Frames(1);
                // Matching the event name plus a space keeps a prefix such as "CollisionEnter "
                // from also matching "CollisionEnter2D ".
                Assert.All(events, e => Assert.Contains(host.Log, l => l.StartsWith(e.Split(':')[0] + " ")));
                // The listed lines must all appear in the log. Arguments render through ToString,
                // so a Collider shows as "wall (UnityEngine.Collider)" and a Collision2D shows its
                // type name.
                Assert.Subset(host.Log.ToHashSet(), new HashSet<string> { "ApplicationFocus False", "ApplicationPause True", "SceneLoaded Single",
                    "CollisionStay2D UnityEngine.Collision2D", "TriggerExit wall (UnityEngine.Collider)", "TriggerEnter2D zone (UnityEngine.Collider2D)" });
                Assert.Equal(new[] { "Disable ", "Destroy " }, host.Log.Skip(host.Log.Count - 2));
            }
        }

        /// <summary>
        /// Emits an actor-event node at id and its log node at id + 1, whose argument is the named
        /// output of the event node. For example, ActorEvent(12, ..., "argumentInt") logs
        /// "12_argumentInt". Each call uses two ids, so callers space them by 2.
        /// </summary>
        private static string ActorEvent(ulong id, string actor, string eventName, string message, string output)
        {
            return Node("ActorEventScriptEvent", id, "actor=actor:" + actor, "eventName=\"" + eventName + "\"", "onEvent=T:" + (id + 1))
                + Log(id + 1, message, id + "_" + output);
        }


        /// <summary>
        /// Creates a GameObject named after the actor and adds a ScriptActorLink whose actorName
        /// field is set to that same name.
        /// </summary>
        private static ScriptActorLink Link(string actorName)
        {
            return Host.Add<ScriptActorLink>(new GameObject(actorName), ("actorName", actorName));
        }

        [Fact]
        public void ActorsBindThroughLinksAndCarryEventsInAndOut()
        {
            using (Host host = new Host())
            {
                // The Door link exists and a frame passes before either script loads, so both
                // scripts can bind Door when they load.
                ScriptActorLink door = Link("Door");
                Host.Frames(1);
                // Script b only listens for Ping on Door and logs its float argument.
                Host.Run(Host.Asset("<actor name=\"Door\">\n" + Stage(0, ActorEvent(10, "Door", "Ping", "b ping {0}", "argumentFloat"))), "b");
                // Script a declares three actors. Node 2 sends Ping to Door with float 2.5, then
                // node 3 sends Self to a's own actor with a raw string argument. Lamp has no link
                // yet.
                ScriptComponent a = Host.Run(Host.Asset("<actor name=\"this\">\n<actor name=\"Door\">\n<actor name=\"Lamp\">\n" + Stage(0,
                    Entry("2"),
                    Node("ActorSendEventScriptAction2", 2, "actor=actor:Door", "eventName=\"Ping\"", "argumentFloat=2.5", "onFinished=T:3"),
                    Node("ActorSendEventScriptAction", 3, "actor=actor:this", "eventName=\"Self\"", "argument=\"me\""),
                    ActorEvent(10, "this", "OnCreated", "this created", "argumentInt"),
                    ActorEvent(12, "Door", "Open", "open {0}", "argumentInt"),
                    ActorEvent(14, "Door", "Turn", "turn {0}", "argumentFloat"),
                    ActorEvent(16, "Door", "Hold", "hold {0}", "argumentRaw"),
                    ActorEvent(18, "Lamp", "OnCreated", "lamp created", "argumentInt"),
                    ActorEvent(20, "this", "Self", "self {0}", "argumentRaw"),
                    ActorEvent(22, "this", "Step", "step {0}", "argumentInt"),
                    Node("ActorAnyEventScriptEvent", 30, "actor=actor:Door", "onEvent=T:31"),
                    Log(31, "any {0}", "30_eventName"))), "a");
                Host.Frames(1);
                // The expected order is b's ping, a's own OnCreated, Door's any-event seeing Ping,
                // then Self. There is no "lamp created" line because no Lamp link exists yet.
                Assert.Equal(new[] { "b ping 2.5", "this created", "any Ping", "self me" }, host.Log);
                Assert.Same(a.gameObject, a.Script.FindActor("this").GameObject);
                Assert.Same(door.gameObject, a.Script.FindActor("Door").GameObject);

                host.Log.Clear();
                // The int, float and object overloads fill argumentInt, argumentFloat and
                // argumentRaw. The string form "Open;7" carries both the event name and the
                // argument, giving "open 7".
                door.SendEvent("Open", 3);
                door.SendEvent("Turn", 1.5f);
                door.SendEvent("Hold", (object)"key");
                door.SendEvent("Open;7");
                door.gameObject.SendMessage("OnTriggerEnter", new GameObject("hand").AddComponent<Collider>());
                // Each named event is followed by Door's any-event. A trigger callback on the
                // linked object reaches only the any-event, because no named node listens for
                // OnTriggerEnter.
                Assert.Equal(new[] { "open 3", "any Open", "turn 1.5", "any Turn", "hold key", "any Hold", "open 7", "any Open", "any OnTriggerEnter" }, host.Log);

                // A link made after the script loaded binds its actor; the receiver turns animation events into actor events.
                host.Log.Clear();
                ScriptActorLink lamp = Link("Lamp");
                Host.Frames(1);
                Assert.Same(lamp.gameObject, a.Script.FindActor("Lamp").GameObject);
                // A receiver pointed at the script component forwards its animation event to that
                // script's own actor ("Step" gives "step 4"). The one below, pointed at a link,
                // forwards to the Door actor instead.
                ScriptAnimationEventReceiver receiver = Host.Add<ScriptAnimationEventReceiver>(a.gameObject, ("scriptComponent", a));
                receiver.SendMessage("SendAnimEvent", new AnimationEvent { stringParameter = "Step", intParameter = 4 });
                ScriptAnimationEventReceiver doorReceiver = Host.Add<ScriptAnimationEventReceiver>(door.gameObject, ("actorLink", door));
                doorReceiver.SendMessage("SendAnimEvent", new AnimationEvent { stringParameter = "Open", intParameter = 5 });
                Assert.Equal(new[] { "lamp created", "step 4", "open 5", "any Open" }, host.Log);

                // Destroying the linked object unbinds the actor, leaving a null GameObject, and
                // the any-event sees OnDestroy as its last event.
                Object.Destroy(door.gameObject);
                Host.Frames(1);
                Assert.Null(a.Script.FindActor("Door").GameObject);
                Assert.Equal("any OnDestroy", host.Log.Last());
            }
        }

        /// <summary>
        /// A stage with only a channel event on channel Radio, message Hello, expecting an Int32
        /// first argument; it logs who received it.
        /// </summary>
        private static string Listener(string who)
        {
            return Stage(0, Node("ChannelMessageScriptEvent", 10, "channel=channel:Radio", "messageName=\"Hello\"", "arg1Type=type:System.Int32", "onEvent=T:11"),
                Log(11, who + " got {0}", "10_arg1"));
        }

        [Fact]
        public void ChannelBroadcastsReachEveryListeningScript()
        {
            using (Host host = new Host())
            {
                // Both listeners load before the broadcaster. The log order a, then b, follows
                // their load order in the asserts.
                Host.Run(Host.Asset(Listener("a")));
                Host.Run(Host.Asset(Listener("b")));
                Host.Run(Host.Asset(Stage(0, Entry("2"),
                    Node("ChannelBroadcastScriptAction", 2, "channel=channel:Radio", "messageName=\"Hello\"", "arg1=5"))));
                // Two frames are stepped before the listeners' logs are checked.
                Host.Frames(2);
                Assert.Equal(new[] { "a got 5", "b got 5" }, host.Log);

                host.Log.Clear();
                // A ScriptChannelBroadcast component sends the same channel message from outside
                // any script.
                ScriptChannelBroadcast broadcast = Host.Add<ScriptChannelBroadcast>(new GameObject("button"), ("channelName", "Radio"), ("messageName", "Hello"));
                broadcast.BroadcastToChannel(7);
                Host.Frames(1);
                // A string argument still reaches both Int32 listeners, but the expected log
                // renders arg1 as empty.
                broadcast.BroadcastToChannel("text");
                Host.Frames(1);
                Assert.Equal(new[] { "a got 7", "b got 7", "a got ", "b got " }, host.Log);
            }
        }

        [Fact]
        public void ScriptMessagesReachTheirEventsAndTheSendNodesBranchOnReceipt()
        {
            using (Host host = new Host())
            {
                ScriptComponent target = Host.Run(Host.Asset(Stage(0, Node("ScriptMessageScriptEvent", 10, "messageName=\"Knock\"", "arg1Type=type:System.String", "onEvent=T:11"),
                    Log(11, "knock {0}", "10_arg1"))), "target");
                // SendMessage returns true when the script has a message event named Knock and
                // false for Ring, which it has none for. The log line only appears after the
                // frame.
                Assert.True(target.SendMessage("Knock", "c#"));
                Assert.False(target.SendMessage("Ring"));
                Host.Frames(1);
                Assert.Equal(new[] { "knock c#" }, host.Log);

                host.Log.Clear();
                // The sender's two variables start null and are filled from serializedProps, whose
                // values "obj:0" and "obj:1" index the serializedObjects array, giving the target
                // GameObject and the target component.
                string sender = "<library>\n" + Var("to", "UnityEngine.GameObject", "null")
                    + Var("comp", "CytaZa.ScriptComponent", "null") + "</library>\n" + Stage(0, Entry("2,5"),
                    Node("SendMessageToGameObjectScriptAction", 2, "gameObject=@to", "messageName=\"Knock\"", "arg1=\"go\"", "onTrue=T:3", "onFalse=T:4"),
                    Log(3, "received"), Log(4, "missed"),
                    Node("SendMessageToScriptComponentScriptAction", 5, "scriptComponent=@comp", "messageName=\"Ring\"", "onTrue=T:6", "onFalse=T:7"),
                    Log(6, "rung"), Log(7, "not rung"));
                // The entry links "2,5" start both sends in the same frame.
                ScriptComponent send = Host.AddHolder<ScriptComponent>(new GameObject("sender"), Host.Asset(sender),
                    ("serializedObjects", new Object[] { target.gameObject, target }),
                    ("serializedProps", new[] { new ScriptComponent.SerializedProperty("to", "obj:0"), new ScriptComponent.SerializedProperty("comp", "obj:1") }));
                Host.Frames(2);
                // The GameObject send is received, and the component's Ring has no listener, so it
                // branches false. The target's "knock go" comes after both, on the next frame.
                Assert.Equal(new[] { "received", "not rung", "knock go" }, host.Log);
            }
        }

        /// <summary>Greet(who, times): logs, fires its Greeted event, returns said (string) and count (dynamic int).</summary>
        private static string Function(string name, params string[] nodes)
        {
            // Only a function named "Hidden" is written as private (public 0); any other name is
            // public. A name may carry a folder path such as "Tools/Greet".
            return "<function name=\"" + name + "\" public=\"" + (name == "Hidden" ? 0 : 1) + "\">\n" + string.Concat(nodes) + "</function>\n";
        }

        /// <summary>
        /// In Greet, entry goes to log 4, which prints parameter who, then fires the Greeted event,
        /// then returns said from who and count from times as Int32, with times defaulting to 2.
        /// Stop's exit node is set not to wait a frame.
        /// </summary>
        private static readonly string Greet = Function("Tools/Greet", Node("FunctionEntryScriptEvent", 1, "automaticExit=true", "onEvent=T:4"),
                Node("FuncStringParamScriptNode", 2, "name=\"who\""), Node("FuncIntParamScriptNode", 3, "name=\"times\"", "defaultValue=2"),
                Log(4, "hi {0}", "2_output", "5"), Node("FuncEventScriptAction", 5, "name=\"Greeted\"", "onFinished=T:6"),
                Node("FuncStringReturnScriptAction", 6, "name=\"said\"", "input=2_output", "onFinished=T:7"),
                Node("FuncDynamicReturnScriptAction", 7, "name=\"count\"", "inputType=type:System.Int32", "input=3_output"))
            + Function("Stop", Node("FunctionEntryScriptEvent", 1, "onEvent=T:2"), Node("FunctionExitScriptAction", 2, "waitOneFrame=false"));

        [Fact]
        public void FunctionsTakeParametersFireEventsReturnAndExit()
        {
            using (Host host = new Host())
            {
                // The caller names the function as "Greet" though its path is Tools/Greet. Each
                // "param-" field feeds a parameter, "trigger-Greeted" links the event to node 5,
                // and "return-said=O:@kept" also stores the returned string in kept.
                Host.Run(Host.Asset("<library>\n" + Var("kept", "System.Object", "null") + Greet + "</library>\n" + Stage(0, Entry("2"),
                    Node("ScriptFunctionNode", 2, "function=\"Greet\"", "param-who=\"Bob\"", "param-times=3", "trigger-Greeted=T:5", "return-said=O:@kept", "onFinished=T:3"),
                    Node("PrintLogTwoArgScriptAction", 3, "message=\"said {0} {1}\"", "arg1=2_return-said", "arg2=2_return-count", "onFinished=T:6"),
                    Log(5, "greeted"),
                    Node("ScriptFunctionNode", 6, "function=\"Stop\"", "onFinished=T:7"),
                    Log(7, "stopped {0}", "@kept"))));
                Host.Frames(1);
                // The expected order is "hi Bob" from inside the function, then "greeted" from the
                // triggered event, then the call's continuation reading both returns (who Bob,
                // times 3). Last comes "stopped Bob", showing kept still holds the return after
                // Stop.
                Assert.Equal(new[] { "hi Bob", "greeted", "said Bob 3", "stopped Bob" }, host.Log);
            }
        }

        /// <summary>
        /// The same GUID appears in the library text, in the ReferenceDB entry and in the script's
        /// dependency line, and that match ties them together.
        /// </summary>
        private const string LibraryGuid = "5b0e7a52-1c2d-4e3f-8a9b-0c1d2e3f4a5b";

        /// <summary>
        /// The library has a public greeting variable, a public Shout that prints greeting followed
        /// by its parameter, and Hidden, which Function writes as private.
        /// </summary>
        private static readonly string SharedLibrary = "<library guid=" + LibraryGuid + ">\n" + Var("greeting", "System.String", "\"hello\"")
            + Function("Shout", Node("FunctionEntryScriptEvent", 1, "automaticExit=true", "onEvent=T:2"), Node("FuncStringParamScriptNode", 3, "name=\"what\""),
                Node("PrintLogTwoArgScriptAction", 2, "message=\"{0} {1}\"", "arg1=@greeting", "arg2=3_output"))
            + Function("Hidden", Node("FunctionEntryScriptEvent", 1)) + "</library>\n";

        [Fact]
        public void SharedLibrariesAndFunctionsInvokedFromCode()
        {
            using (Host host = new Host())
            {
                // A scene's reference database loads the shared library that the script names as its dependency [0].
                TextAsset libAsset = new TextAsset(SharedLibrary) { name = "shared" };
                Host.Add<ReferenceDB>(new GameObject("refs"), ("referencedLibraries", new[] { new ReferenceDB.RefLibrary(LibraryGuid, libAsset) }));
                // "[0]." prefixes a function name with the index of the script's dependency, here
                // the shared library.
                ScriptComponent holder = Host.Run(Host.Asset("<library>\n<dependency guid=" + LibraryGuid + ">\n" + Greet
                    + Function("Slow", Node("FunctionEntryScriptEvent", 1, "automaticExit=true", "onEvent=T:2"), Node("FuncIntParamScriptNode", 3, "name=\"n\""),
                        Node("PauseScriptAction", 2, "pauseTime=0.25", "onFinished=T:4"), Node("FuncIntReturnScriptAction", 4, "name=\"back\"", "input=3_output"))
                    + "</library>\n" + Stage(0, Entry("2"),
                    Node("ScriptFunctionNode", 2, "function=\"[0].Shout\"", "param-what=\"world\"", "onFinished=T:3"),
                    Node("ScriptFunctionNode", 3, "function=\"[0].Hidden\""))));
                // The private function is reported while the script loads, before any frame runs.
                Assert.Contains("Error: Found function [Hidden] in the library [shared], but the function is private and not accessible from the current library [script(test)].", host.Log);
                host.Log.Clear();
                Host.Frames(1);
                Assert.Equal("hello world", host.Log[0]);
                // At run time, the node calling the private function behaves as a call to a
                // missing function and logs an error after Shout's output.
                Assert.StartsWith("Error: [CytaZa] Executed Function Node with missing function! Function name: [0].Hidden", host.Log[1]);
                // FindFunction looks the function up by its short name, while FullPath keeps the
                // folder path.
                Assert.Equal("Tools/Greet", holder.Script.FindFunction("Greet").FullPath);

                // Greet has no waiting node, so the invocation finishes at once. Results follow
                // the return order: said ("Ann"), then count (4).
                ScriptInvocation greet = holder.InvokeFunction("Greet", true, "Ann", 4);
                Assert.True(greet.Finished);
                Assert.Equal(new object[] { "Ann", 4 }, greet.Results);
                Assert.Equal("hi Ann", host.Log.Last());

                // Slow pauses 0.25 seconds, so it is still unfinished after 5 frames and finished
                // after 20.
                ScriptInvocation slow = holder.InvokeFunction("Slow", true, 7);
                Host.Frames(5);
                Assert.False(slow.Finished);
                Host.Frames(15);
                Assert.True(slow.Finished);
                Assert.Equal(7, slow.GetResult<int>(0));
                // A string given for the int parameter n throws ArgumentException. The call below,
                // with false and no argument, throws ArgumentOutOfRangeException.
                Assert.Throws<ArgumentException>(() => holder.InvokeFunction("Slow", true, "seven"));
                Assert.Throws<ArgumentOutOfRangeException>(() => holder.InvokeFunction("Slow", false));
            }
        }

        [Fact]
        public void MarkShouldContinueKeepsAScriptRunningAfterItsHolderIsDestroyed()
        {
            using (Host host = new Host())
            {
                // Stage 0 pauses, logs and exits the stage; stage 1 would log "next stage" if the
                // script moved on to it.
                string body = Stage(0, Entry("2"), Node("PauseScriptAction", 2, "pauseTime=0.25", "onFinished=T:3"), Log(3, "still here", null, "4"),
                    Node("StageExitScriptAction", 4)) + Stage(1, Entry("2"), Log(2, "next stage"));
                ScriptComponent kept = Host.Run(Host.Asset(body), "kept");
                ScriptComponent dropped = Host.Run(Host.Asset(body), "dropped");
                Script script = kept.Script;
                // Only kept is marked; dropped shares the same text but is not.
                kept.MarkShouldContinue();
                Host.Frames(1);
                Object.Destroy(kept.gameObject);
                Object.Destroy(dropped.gameObject);
                Host.Frames(20);
                // Only kept's script gets past its pause to log "still here"; dropped's script
                // stops with its destroyed holder.
                Assert.Equal(new[] { "still here" }, host.Log);
                // Out of its holder, the script ends after its stage instead of going on to another.
                Assert.False(script.IsActive);
                Assert.True(script.IsDisposed);
            }
        }

        /// <summary>
        /// Like Log but with three arguments; the onFinished link is always written.
        /// </summary>
        private static string Log3(ulong id, string message, string arg1, string arg2, string arg3, string next)
        {
            return Node("PrintLogThreeArgScriptAction", id, "message=\"" + message + "\"", "arg1=" + arg1, "arg2=" + arg2, "arg3=" + arg3, "onFinished=T:" + next);
        }

        [Fact]
        public void VariablesPublicOverridesPrivateLocalGlobalAndBoundPorts()
        {
            using (Host host = new Host())
            {
                // The MainCamera tag makes Camera.main resolve to this camera, which logs as "cam
                // (UnityEngine.Camera)".
                Camera camera = new GameObject("cam") { tag = "MainCamera" }.AddComponent<Camera>();
                // secret is private (0). The local variable's tooltip holds ">" inside quotes.
                // Node 2 prints two library variables and the local one; nodes 3 and 4 read static
                // members through "@Type.Member".
                TextAsset asset = Host.Asset("<library>\n" + Var("speed", "System.Single", "2.5")
                    + Var("secret", "System.Int32", "3", 0)
                    + Var("focused", "System.Boolean", "true") + "</library>\n" + Stage(0,
                    "<localvar name=\"count\" type=System.Int32 public=1 tooltip=\"5 > 4\">5</localvar>\n",
                    Entry("2"), Log3(2, "{0} {1} {2}", "@speed", "@secret", "@count", "3"),
                    Log3(3, "{0} {1:0.00} {2}", "@Time.frameCount", "@Math.PI", "@Camera.main", "4"),
                    Node("PrintLogTwoArgScriptAction", 4, "message=\"{0:yyyy} {1}\"", "arg1=@DateTime.MaxValue", "arg2=@TimeSpan.Zero"),
                    Node("OnUnityApplicationFocusScriptEvent", 10, "focusStatus=O:@focused", "onEvent=T:11"), Log(11, "focused {0}", "@focused")));
                // Holder a overrides speed to 9 and tries to override secret. Because secret is
                // private, that override is refused with the single warning checked next.
                Host.AddHolder<ScriptComponent>(new GameObject("a"), asset,
                    ("serializedProps", new[] { new ScriptComponent.SerializedProperty("speed", "9"), new ScriptComponent.SerializedProperty("secret", "7") }));
                Assert.Equal("Warning: Unable to find public variable with name [secret] in script.", Assert.Single(host.Log));
                // Holder b uses the same asset with no overrides, so it keeps speed 2.5.
                Host.Run(asset, "b");
                host.Log.Clear();
                Host.Frames(1);
                // Holder a logs first with "9 3 5", then b with "2.5 3 5". Both read
                // Time.frameCount as 1, PI formatted to 3.14 and the maximum DateTime's year.
                Assert.Equal(new[] { "9 3 5", "1 3.14 cam (UnityEngine.Camera)", "9999 00:00:00", "2.5 3 5", "1 3.14 cam (UnityEngine.Camera)", "9999 00:00:00" }, host.Log);

                host.Log.Clear();
                // The focus event writes focusStatus into the variable focused through
                // "O:@focused", so both holders then log False.
                EngineHost.SetApplicationFocus(false);
                Host.Frames(1);
                Assert.Equal(new[] { "focused False", "focused False" }, host.Log);
            }
        }

        [Fact]
        public void ExecuteModesAndBranches()
        {
            using (Host host = new Host())
            {
                // With IsDebugBuild false, node 7 takes its false branch to node 10, which logs
                // its result output as False.
                EngineHost.IsDebugBuild = false;
                // Node 2 logs "a" and triggers 4 and 8. Node 4 is ExecuteOnAll, so it waits for
                // node 3's pause as well, while 8 logs "any" at once. Disabled node 5 prints
                // nothing but still continues to 6. After the 0.1 pause, node 3 completes 4's
                // triggers ("all") and runs 8 again.
                Host.Run(Host.Asset(Stage(0, Entry("2,3,5,7"),
                    Log(2, "a", null, "4,8"),
                    Node("PauseScriptAction", 3, "pauseTime=0.1", "onFinished=T:4,8"),
                    Node("PrintLogScriptAction", 4, "executeMode=ExecuteOnAll", "message=\"all\""),
                    Node("PrintLogScriptAction", 8, "message=\"any\""),
                    Node("PrintLogScriptAction", 5, "executeMode=Disabled", "message=\"never\"", "onFinished=T:6"),
                    Log(6, "after disabled"),
                    Node("DebugIsDebugBuildScriptAction", 7, "onTrue=T:9", "onFalse=T:10"),
                    Log(9, "debug"), Log(10, "release {0}", "7_result"))));
                Host.Frames(7);
                Assert.Equal(new[] { "a", "any", "after disabled", "release False", "all", "any" }, host.Log);

                // A stage left while its execute-on-all node waits makes that node wait for all its triggers again.
                host.Log.Clear();
                // On the first pass again is false, so node 3 logs "first" and triggers 5, which
                // then waits for node 4 too. Node 6 sets again to true, and node 7 restarts stage
                // 0. On that pass node 4 logs "again", but node 5 again waits for node 3, so "all"
                // never prints.
                Host.Run(Host.Asset("<library>\n" + Var("again", "System.Boolean", "false") + "</library>\n" + Stage(0, Entry("2"),
                    Node("BoolBranch1ScriptAction", 2, "input=@again", "onTrue=T:4", "onFalse=T:3"),
                    Log(3, "first", null, "5,6"), Log(4, "again", null, "5"),
                    Node("PrintLogScriptAction", 5, "executeMode=ExecuteOnAll", "message=\"all\""),
                    Node("SetVariableValueScriptAction", 6, "variable=@again", "setValue=true", "onFinished=T:7"),
                    Node("NavigateStageScriptAction", 7, "stageIndex=0"))));
                Host.Frames(3);
                Assert.Equal(new[] { "first", "again" }, host.Log);
            }
        }

        /// <summary>
        /// Inputs a, b and c become the expression's A, B and C through "param-0" to "param-2".
        /// Both branches lead to the log at id + 1, which prints the result output.
        /// </summary>
        private static string Calc(ulong id, string expression, string a, string b, string c)
        {
            return Node("AdvancedCalcFloatScriptAction", id, "expression=\"" + expression + "\"", "inputCount=3", "param-0=" + a, "param-1=" + b, "param-2=" + c,
                "onTrue=T:" + (id + 1), "onFalse=T:" + (id + 1)) + Log(id + 1, "= {0}", id + "_result");
        }

        [Fact]
        public void ExpressionsEvaluateWithVariablesAndRegisteredFunctions()
        {
            using (Host host = new Host())
            {
                // Registers "twice" taking one argument, so expressions can call twice(x) and get
                // x * 2.
                ScriptExpression.RegisterFunction("twice", (ScriptExpression.DoubleFunc)(args => args[0] * 2), 1);
                // Traced results: max(1, 4) * 2 + twice(0.5) = 8 + 1 = 9; (1 + 2) * 3 - pi * 0 =
                // 9; 2e2 + 0x1e - 1 = 200 + 30 - 1 = 229; 0xFF - 1 = 254.
                Host.Run(Host.Asset("<library>\n" + Var("b", "System.Single", "4") + "</library>\n" + Stage(0, Entry("2,4,6,8,10,12"),
                    Calc(2, "max(A, B) * 2 + twice(C)", "1", "@b", "0.5"),
                    Calc(4, "(A + B) * C - pi * 0", "1", "2", "3"),
                    Calc(6, "A +* (", "1", "2", "3"),
                    Calc(8, "2e2 + 0x1e - A", "1", "2", "3"),
                    Calc(10, "A + foo", "1", "2", "3"),
                    Calc(12, "0xFF - A", "1", "2", "3"))));
                // The malformed "A +* (" and the unknown name foo are warned about while the
                // script loads. Those two nodes then add no result lines, leaving four.
                Assert.Contains(host.Log, l => l.StartsWith("Warning: [CytaZa] Unable to read value [\"A +* (\"] of [expression]"));
                Assert.Contains(host.Log, l => l.StartsWith("Warning: [CytaZa] Unable to read value [\"A + foo\"] of [expression]"));
                host.Log.Clear();
                Host.Frames(1);
                Assert.Equal(new[] { "= 9", "= 9", "= 229", "= 254" }, host.Log);
            }
        }

        /// <summary>A value type of the game that scripts hold through its own codec, written "from..to".</summary>
        public sealed class CodecRange
        {
            /// <summary>
            /// from and to are exactly what the codec writes and reads; ToString gives the "3 to 5"
            /// form seen in the log.
            /// </summary>
            public int from, to;
            public override string ToString() { return from + " to " + to; }
        }

        private sealed class RangeCodec : ScriptSerializationCodec
        {
            /// <summary>
            /// Writes the range as "from..to"; Deserialize splits on ".." and parses both halves,
            /// so "7..9" gives from 7 and to 9.
            /// </summary>
            public override string Serialize(object value) { CodecRange r = (CodecRange)value; return r.from + ".." + r.to; }
            public override object Deserialize(Type type, string text)
            {
                string[] parts = text.Split("..");
                return new CodecRange { from = int.Parse(parts[0]), to = int.Parse(parts[1]) };
            }
        }

        [Fact]
        public void ValuesOfACodecTypeAreReadAndWrittenThroughTheCodec()
        {
            using (Host host = new Host())
            {
                // Registering the codec for CodecRange makes variable text of that type, and
                // serialized overrides, pass through RangeCodec.
                ScriptSerializationCodec.RegisterCodec(typeof(CodecRange), new RangeCodec());
                // The variable type is written in the runtime's nested-type form, with "+" between
                // the outer and nested class.
                string text = "<library>\n" + Var("span", "Tests.CoreJobsTests+CodecRange", "3..5") + "</library>\n"
                    + Stage(0, Entry("2"), Log(2, "span {0}", "@span"));
                TextAsset asset = Host.Asset(text);
                Host.Run(asset, "a");
                // Holder b's override "7..9" is also decoded by the codec, giving the second log
                // line.
                Host.AddHolder<ScriptComponent>(new GameObject("b"), asset, ("serializedProps", new[] { new ScriptComponent.SerializedProperty("span", "7..9") }));
                Host.Frames(1);
                Assert.Equal(new[] { "span 3 to 5", "span 7 to 9" }, host.Log);

                // The editor flags are set, with play mode off, before a Script is parsed and
                // written back by hand below.
                EngineHost.IsEditor = true;
                EngineHost.IsPlaying = false;
                Script editable = new Script(false, false, Guid.Empty, "codec", "codec");
                editable.Parse(new System.IO.StringReader(asset.text));
                // After the value is changed, Serialize writes it through the codec's Serialize,
                // producing "1..2" in the variable element.
                editable.FindVariable<CodecRange>("span").Value = new CodecRange { from = 1, to = 2 };
                System.IO.StringWriter written = new System.IO.StringWriter();
                using (ScriptWriter writer = new ScriptWriter(written)) editable.Serialize(writer, true);
                Assert.Contains("<variable name=\"span\" type=Tests.CoreJobsTests+CodecRange public=1>1..2</variable>", written.ToString());
            }
        }

        [Fact]
        public void EvaluateErrorsReportsTheFaultsOfAStage()
        {
            using (Host host = new Host())
            {
                // Each stage carries one fault: 0 has no entry; 1 loops from 2 to 3 and back; 2
                // has two Update events; 3 has an ExecuteOnAll node waiting on node 4, which
                // nothing triggers; 4 reaches node 2 from two events; 5 is sound.
                ScriptComponent holder = Host.Run(Host.Asset("<library>\n" + Function("NoEntry", Log(2, "x")) + Function("NoExit", Node("FunctionEntryScriptEvent", 1)) + "</library>\n"
                    + Stage(0, Log(2, "no entrypoint"))
                    + Stage(1, Entry("2"), Log(2, "a", null, "3"), Log(3, "b", null, "2"))
                    + Stage(2, Entry(""), Node("OnUnityUpdateScriptEvent", 5), Node("OnUnityUpdateScriptEvent", 6))
                    + Stage(3, Entry("2"), Log(2, "a", null, "3"), Node("PrintLogScriptAction", 3, "executeMode=ExecuteOnAll", "message=\"all\""), Log(4, "never", null, "3"))
                    + Stage(4, Entry("2"), Node("OnUnityUpdateScriptEvent", 5, "onEvent=T:2"), Log(2, "shared"))
                    + Stage(5, Entry("2"), Log(2, "fine"))));
                Script script = holder.Script;
                (ScriptErrorLevel level, string text, ulong node) Evaluate(ScriptStage stage)
                {
                    Assert.True(stage.EvaluateErrors(out ScriptErrorLevel level, out string text, out ScriptNode node));
                    // Loop messages are cut to their first 40 characters, exactly "This node is
                    // causing a loop in the flow.", so any text after it is dropped. A fault with
                    // no node maps to id 0.
                    return (level, text.StartsWith("This node is causing") ? text.Substring(0, 40) : text, node != null ? node.ID : 0);
                }
                Assert.Equal((ScriptErrorLevel.Error, "Stage needs entrypoint event node.", 0UL), Evaluate(script.GetStage(0)));
                Assert.Equal((ScriptErrorLevel.Error, "This node is causing a loop in the flow.", 2UL), Evaluate(script.GetStage(1)));
                // The second Update event, node 6, is the one flagged, and only as a warning.
                Assert.Equal((ScriptErrorLevel.Warning, "Stage only allows for one 'On Unity Update' event at once.", 6UL), Evaluate(script.GetStage(2)));
                Assert.Equal((ScriptErrorLevel.Error, "This action is waiting for at least one action that will never execute. Problem node: Debug Print Log One Arg (ID: 4)", 3UL), Evaluate(script.GetStage(3)));
                Assert.Equal((ScriptErrorLevel.Error, "This node is being used in more than one flow.", 2UL), Evaluate(script.GetStage(4)));
                // Stage 5 reports no fault, so EvaluateErrors returns false here.
                Assert.False(script.GetStage(5).EvaluateErrors(out _, out _, out _));
                // Function bodies are checked through their InternalStage: NoEntry lacks an entry
                // event, and NoExit has an entry but no exit node.
                Assert.Equal((ScriptErrorLevel.Error, "Function needs entrypoint event node.", 0UL), Evaluate(script.FindFunction("NoEntry").InternalStage));
                Assert.Equal((ScriptErrorLevel.Warning, "Function does not have an exit node.", 0UL), Evaluate(script.FindFunction("NoExit").InternalStage));
            }
        }

        [Fact]
        public void BreakpointsPauseTheScriptUntilALaterFrameInTheEditor()
        {
            using (Host host = new Host())
            {
                EngineHost.IsEditor = true;
                // Only node 3 carries a breakpoint, between the "before" and "after" logs.
                string body = Stage(0, Entry("2"), Log(2, "before", null, "3"), Node("PrintLogScriptAction", 3, "breakpoint=1", "message=\"at break\"", "onFinished=T:4"),
                    Log(4, "after"));
                Host.Run(Host.Asset(body));
                Host.Frames(1);
                // In the editor, the first frame runs up to the breakpoint and raises the pause
                // flag; the next frame resumes from node 3 and clears the flag.
                Assert.Equal(new[] { "before" }, host.Log);
                Assert.True(ScriptDebugger.IsBreakpointPause);
                Host.Frames(1);
                Assert.Equal(new[] { "before", "at break", "after" }, host.Log);
                Assert.False(ScriptDebugger.IsBreakpointPause);

                // Out of the editor a breakpoint is not kept.
                host.Log.Clear();
                EngineHost.IsEditor = false;
                Host.Run(Host.Asset(body));
                Host.Frames(1);
                Assert.Equal(new[] { "before", "at break", "after" }, host.Log);
            }
        }

        [Fact]
        public void ErrorsBreakWhenBreakOnErrorIsSetAndAThrowingNodeBreaksInTheEditor()
        {
            using (Host host = new Host())
            {
                EngineHost.IsEditor = true;
                ScriptDebugger.BreakOnError = true;
                try
                {
                    // Node 2 has no target object, so it logs an error and takes onFalse to node
                    // 3. Node 4's format "{1}" asks for a second argument that the one-argument
                    // log does not have, so executing it throws.
                    Host.Run(Host.Asset(Stage(0, Entry("2"), Node("SendMessageToGameObjectScriptAction", 2, "onFalse=T:3"), Log(3, "after error", null, "4"),
                        Log(4, "{1}", "\"one\"", "5"), Log(5, "after throw"))));
                    Host.Frames(1);
                    // With BreakOnError set, the first frame stops right after the send error.
                    Assert.StartsWith("Error: [CytaZa] Could not send message to specific game object", Assert.Single(host.Log));
                    Host.Frames(1);
                    // The second frame logs "after error", then the exception from node 4. The
                    // four-entry count shows it stopped again without reaching node 5.
                    Assert.Equal("after error", host.Log[1]);
                    Assert.StartsWith("Error: [CytaZa] Exception executing a ScriptAction [PrintLogArgScriptAction]!", host.Log[2]);
                    Assert.Equal(4, host.Log.Count);
                    Host.Frames(1);
                    Assert.Equal("after throw", host.Log.Last());
                }
                finally
                {
                    // BreakOnError is static, so it is reset even if an assert fails.
                    ScriptDebugger.BreakOnError = false;
                }
            }
        }

        /// <summary>
        /// The GUID that the scripts' "scene:" reference and every ReferenceDB built by BuildScene
        /// share.
        /// </summary>
        private const string DoorRef = "9a1b2c3d-4e5f-4a6b-8c7d-0e1f2a3b4c5d";

        /// <summary>A scene's reference database: the door GameObject that the scripts' "scene:" reference names.</summary>
        private static void BuildScene(string doorName)
        {
            // Each call creates a new door and a new ReferenceDB mapping DoorRef to it, so a
            // reference resolves to whichever scene's door is current.
            GameObject door = new GameObject(doorName);
            Host.Add<ReferenceDB>(new GameObject("refs"), ("referencedSceneObjects", new[] { new ReferenceDB.RefObject(DoorRef, -1, door) }));
        }

        [Fact]
        public void SceneChangeUnloadsDestroyedScriptsRefreshesSceneReferencesAndKeepsBackgroundScripts()
        {
            using (Host host = new Host())
            {
                // The scene's objects exist before the scene-loaded listeners run, as Unity creates them before raising the event.
                UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loadScene = (scene, mode) => BuildScene("door in " + scene.name);
                SceneManager.sceneLoaded += loadScene;
                try
                {
                    BuildScene("door in Main");
                    ScriptComponent keeper = Host.Run(Host.Asset(Stage(0, Node("ScriptMessageScriptEvent", 10, "messageName=\"Show\"", "onEvent=T:11"),
                        Log(11, "{0}", "scene:" + DoorRef))), "keeper");
                    // The keeper survives the scene change, so its later "Show" message resolves
                    // the reference again in the new scene.
                    Object.DontDestroyOnLoad(keeper.gameObject);
                    TextAsset localAsset = Host.Asset(Stage(0, Entry("2"), Log(2, "local")), "local");
                    ScriptComponent local = Host.Run(localAsset, "local");
                    Guid localGuid = local.Script.Guid;
                    // The background script waits 3 frames before logging and is marked to keep
                    // running past its holder.
                    ScriptComponent background = Host.Run(Host.Asset(Stage(0, Entry("2"), Node("PauseFramesScriptAction", 2, "frameCount=3", "onFinished=T:3"),
                        Log(3, "background done"))), "background");
                    background.MarkShouldContinue();
                    keeper.SendMessage("Show");
                    Host.Frames(1);
                    Assert.Equal(new[] { "door in Main (UnityEngine.GameObject)", "local" }, host.Log);

                    host.Log.Clear();
                    // Destroying the asset the local script came from makes the runtime unload
                    // that script, as logged below.
                    Object.Destroy(localAsset);
                    Host.Frames(1);
                    SceneManager.LoadScene("Two");
                    keeper.SendMessage("Show");
                    // The expected log shows the local script unloaded, the reference now
                    // resolving to the door in Two, and the background script finishing after its
                    // holder was destroyed by the load.
                    Host.Frames(4);
                    Assert.Equal(new[] { "Unloaded destroyed script: local", "door in Two (UnityEngine.GameObject)", "background done" }, host.Log);
                    Assert.Null(ScriptManager.FindScript(localGuid));
                    // The background holder did not survive the load (comparing with null uses
                    // Unity's destroyed-object check), yet its script still logged.
                    Assert.True(background == null);
                    // The runtime's tracker and executor objects exist after the load.
                    Assert.NotNull(GameObject.Find("__CYTAZA_TRACKER__"));
                    Assert.NotNull(GameObject.Find("__CYTAZA_EXECUTOR__"));
                }
                finally
                {
                    SceneManager.sceneLoaded -= loadScene;
                }
            }
        }
            #region Rules and error paths.
        [Fact]
        public void ActorLinksWithoutANameOrWithATakenNameStayUnbound()
        {
            using (Host host = new Host())
            {
                // The script declares Door and its stage starts nothing, so only the links matter.
                ScriptComponent holder = Host.Run(Host.Asset("<actor name=\"Door\">\n" + Stage(0, Entry(""))));
                ScriptActorLink unnamed = Link("");
                ScriptActorLink first = Link("Door");
                ScriptActorLink second = Link("Door");
                Host.Frames(1);
                // A link with an empty name registers nothing. The second "Door" link also
                // registers nothing, and the first keeps the binding.
                Assert.Equal(0, unnamed.RegisteredActorCount);
                Assert.Equal(0, second.RegisteredActorCount);
                Assert.Same(first.gameObject, holder.Script.FindActor("Door").GameObject);
                // The duplicate name produces exactly one warning.
                Assert.Equal(new[] { "Warning: An actor with the name [Door] has been registered more than once." }, host.Log);

                // Destroying the two unbound links leaves Door bound to the first link and logs
                // nothing more.
                Object.Destroy(unnamed.gameObject);
                Object.Destroy(second.gameObject);
                Host.Frames(1);
                Assert.Same(first.gameObject, holder.Script.FindActor("Door").GameObject);
                Assert.Single(host.Log);
            }
        }

        [Fact]
        public void ADisabledHolderTakesNoMessagesOrEventsAndAHolderWithoutAScriptTurnsOff()
        {
            using (Host host = new Host())
            {
                ScriptComponent holder = Host.Run(Host.Asset("<actor name=\"this\">\n" + Stage(0,
                    Node("ScriptMessageScriptEvent", 10, "messageName=\"Knock\"", "onEvent=T:11"), Log(11, "knock"),
                    ActorEvent(12, "this", "Poke", "poke {0}", "argumentInt"))));
                holder.enabled = false;
                // While disabled, the holder refuses both sends and returns false, and the refused
                // "Knock" and "Poke 1" are never logged.
                Assert.False(holder.SendMessage("Knock"));
                Assert.False(holder.SendEvent("Poke", 1));
                holder.enabled = true;
                Assert.True(holder.SendMessage("Knock"));
                Assert.True(holder.SendEvent("Poke", 2));
                Host.Frames(1);
                Assert.Equal(new[] { "knock", "poke 2" }, host.Log);

                host.Log.Clear();
                // A holder given no script asset disables itself, keeps a null Script and logs one
                // error.
                ScriptComponent empty = Host.Run(null, "empty");
                Assert.False(empty.enabled);
                Assert.Null(empty.Script);
                Assert.Equal("Error: Unable to create script. You need to specify a script. Disable this component if you do not wish to use it.", Assert.Single(host.Log));
            }
        }

        #endregion
    }
}
