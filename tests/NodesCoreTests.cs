/*
 * Runs script nodes end to end. Each test writes a script as text, turns it into a TextAsset
 * through Host.Asset, runs it on a holder and steps frames, then compares the log and the stage's
 * local variables. N formats one node block. Stage wraps the blocks in an actor and a stage with
 * typed locals and an entrypoint that triggers node 2. Run adds the frame stepping and a check
 * that nothing logged an error, and Var or Vars read the results back. Branches that must not be
 * taken lead to node 99, whose "wrong path" line would break the log comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CytaZa;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The node library (003_Nodes), categories 1 to 11: each through nodes of the category in a script run by a ScriptComponent.</summary>
    public class NodesCoreTests
    {
        #region Script building

        /// <summary>A node block: its class (in CytaZa unless a namespace is given), its id and its key=value lines.</summary>
        private static string N(int id, string type, params string[] lines)
        {
            // For example, N(2, "PrintLogScriptAction", a message line) gives a block with
            // type=CytaZa.PrintLogScriptAction, id=2 and that line. A type that already contains a
            // dot is kept as written.
            return "{\ntype=" + (type.Contains('.') ? type : "CytaZa." + type) + "\nid=" + id + "\n" + string.Join("\n", lines) + "\n}\n";
        }

        /// <summary>A script body: the holder's own actor "this" and a stage whose entrypoint (id 1) triggers node 2; variables are "name:Type=value" (no value: null, or the type's default).</summary>
        private static string Stage(string[] vars, params string[] nodes)
        {
            string text = "<actor name=\"this\">\n<stage index=0 name=\"Main\">\n";
            foreach (string v in vars)
            {
                // Splitting into at most three parts keeps a value that holds ':' or '=' whole:
                // "up:System.Char='a'" gives up, System.Char and 'a'. A variable given no value is
                // written as null.
                string[] parts = v.Split(new[] { ':', '=' }, 3);
                text += "<localvar name=\"" + parts[0] + "\" type=" + parts[1] + " public=1>" + (parts.Length > 2 ? parts[2] : "null") + "</localvar>\n";
            }
            // The entrypoint is always node 1 with onEvent=T:2; tests that need a second path
            // rewrite that text, for example to onEvent=T:2,30.
            return text + N(1, "StageEntrypointScriptEvent", "onEvent=T:2") + string.Concat(nodes) + "</stage>";
        }

        /// <summary>Runs the stage on a holder for some frames; the script must log no error.</summary>
        private static ScriptComponent Run(Host host, string stage, int frames = 2)
        {
            ScriptComponent sc = Host.Run(Host.Asset(stage));
            Host.Frames(frames);
            // Only lines starting with Error or Exception fail the run here; wrong-path lines are
            // left to each test's own log check.
            Assert.DoesNotContain(host.Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
            return sc;
        }

        private static object Var(ScriptComponent sc, string name)
        {
            // Variables are looked up in stage 0, the only stage that Stage writes.
            return sc.Script.GetStage(0).FindVariable(name).GetValue();
        }

        private static object[] Vars(ScriptComponent sc, string names)
        {
            // Names are separated by single spaces and read in the order given.
            return names.Split(' ').Select(name => Var(sc, name)).ToArray();
        }

        private static void Near(Vector3 expected, object actual)
        {
            // A Vector2 widens to a Vector3 with z set to 0, so one distance check with a 1e-4
            // tolerance covers both.
            Vector3 v = actual is Vector2 ? (Vector3)(Vector2)actual : (Vector3)actual;
            Assert.True(Vector3.Distance(expected, v) < 1e-4f, "expected " + expected + ", got " + v);
        }

        #endregion

        [Fact]
        public void LogicBranchesAndComparisonsTakeTheirPaths()
        {
            using (Host host = new Host())
            {
                // Each step is true only on the intended branch. 3 < 5 and 2.5 >= 2.5 hold, and 6
                // and 4 share the bit 4. "lo w" sits in "hello world", while "ABC" and "abc"
                // differ when case is kept. The variable space is Self, 7 matches the second case,
                // an actor equals itself, and its GameObject is not null. Any other branch reaches
                // node 99, so the single log line shows every path was right. The or variable
                // holds true | false.
                ScriptComponent sc = Run(host, Stage(new[] { "or:System.Boolean", "space:UnityEngine.Space=Self" },
                    N(2, "IntBranchScriptAction", "inputA=3", "inputB=5", "compareType=LessThan", "onTrue=T:3", "onFalse=T:99"),
                    N(3, "FloatBranchScriptAction", "inputA=2.5", "inputB=2.5", "compareType=GreaterThanEqual", "onTrue=T:4", "onFalse=T:99"),
                    N(4, "BitwiseBranchScriptAction", "inputA=6", "inputB=4", "compareType=AndEqual", "onTrue=T:5", "onFalse=T:99"),
                    N(5, "BoolBitwiseScriptAction", "inputA=true", "inputB=false", "calcType=BitwiseOr", "result=O:@or", "onFinished=T:6"),
                    N(6, "StringContainsScriptAction", "stringA=\"hello world\"", "stringB=\"lo w\"", "onTrue=T:7", "onFalse=T:99"),
                    N(7, "StringEqualsScriptAction", "stringA=\"ABC\"", "stringB=\"abc\"", "ignoreCase=false", "onTrue=T:99", "onFalse=T:8"),
                    N(8, "EnumBranchScriptAction", "input=@space", "compareValue=Self", "onTrue=T:9", "onFalse=T:99"),
                    N(9, "SwitchScriptAction", "input=7", "caseCount=2", "param-0=3", "param-1=7", "trigger-0=T:99", "trigger-1=T:10", "trigger-default=T:99"),
                    N(10, "ActorEqualsScriptAction", "actorA=actor:this", "actorB=actor:this", "onTrue=T:11", "onFalse=T:99"),
                    N(11, "ActorGameObjectScriptAction", "actor=actor:this", "onFinished=T:12"),
                    N(12, "ObjectEqualsScriptAction", "objA=11_result", "objB=null", "onTrue=T:99", "onFalse=T:13"),
                    N(13, "PrintLogScriptAction", "message=\"all paths right\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\"")));
                Assert.Equal(new[] { "all paths right" }, host.Log);
                Assert.Equal(true, Var(sc, "or"));
            }
        }

        [Fact]
        public void ExpressionsCalculateAndBranchOnTheirResult()
        {
            using (Host host = new Host())
            {
                // The float expression gives 2.5 * 4 - 1 = 9, which takes onTrue; the int one
                // gives (5 + 3) / 2 - 5 = -1, which takes onFalse. max((1, 5), (3, 2)) works per
                // component as (3, 5), and (1, 2, 3) * 2 + 1 is (3, 5, 7). Node 6 compiles sqrt(A)
                // + B and node 7 uses that as its expression: the square roots of (4, 9, 16, 0)
                // plus ones give (3, 4, 5, 1).
                ScriptComponent sc = Run(host, Stage(new[] { "f:System.Single", "v2:UnityEngine.Vector2", "v3:UnityEngine.Vector3", "v4:UnityEngine.Vector4", "i:System.Int32" },
                    N(2, "AdvancedCalcFloatScriptAction", "expression=\"A * B - 1\"", "inputCount=2", "param-0=2.5", "param-1=4", "result=O:@f", "onTrue=T:3", "onFalse=T:99"),
                    N(3, "AdvancedCalcIntScriptAction", "expression=\"(A + 3) / 2 - A\"", "inputCount=1", "param-0=5", "result=O:@i", "onTrue=T:99", "onFalse=T:4"),
                    N(4, "AdvancedCalcVec2ScriptAction", "expression=\"max(A, B)\"", "inputCount=2", "param-0=(1, 5)", "param-1=(3, 2)", "result=O:@v2", "onFinished=T:5"),
                    N(5, "AdvancedCalcVec3ScriptAction", "expression=\"A * 2 + 1\"", "inputCount=1", "param-0=(1, 2, 3)", "result=O:@v3", "onFinished=T:6"),
                    N(6, "CompileExpressionScriptAction", "expression=\"sqrt(A) + B\"", "onFinished=T:7"),
                    N(7, "AdvancedCalcVec4ScriptAction", "expression=6_result", "inputCount=2", "param-0=(4, 9, 16, 0)", "param-1=(1, 1, 1, 1)", "result=O:@v4", "onFinished=T:8"),
                    N(8, "PrintLogScriptAction", "message=\"done\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\"")));
                Assert.Equal(new[] { "done" }, host.Log);
                Assert.Equal(new object[] { 9f, -1, new Vector2(3, 5), new Vector3(3, 5, 7), new Vector4(3, 4, 5, 1) },
                    Vars(sc, "f i v2 v3 v4"));
            }
        }

        [Fact]
        public void FloatAndIntegerMathRoundsClampsAndDrawsInRange()
        {
            using (Host host = new Host())
            {
                // 7 / 2 = 3.5, rounded to 4. 7.5 clamped to [-1, 2.25] is 2.25, 2^10 = 1024, 3 <<
                // 4 = 48, and -8 clamped to [0, 10] is 0. Both the closest and the next power of
                // two to 100 are 128. 64 is a power of two, so the flow goes on. Repeat wraps 7.5
                // into a length of 2, leaving 1.5. The random int is expected below its maxValue
                // of 6, and the float within [-0.5, 0.5].
                ScriptComponent sc = Run(host, Stage(new[] { "div:System.Single", "round:System.Single", "clamp:System.Single", "pow:System.Single", "shift:System.Int32",
                    "iclamp:System.Int32", "closest:System.Int32", "next:System.Int32", "rnd:System.Int32", "rndf:System.Single", "repeat:System.Single" },
                    N(2, "MathFloatScriptAction", "inputA=7", "inputB=2", "calcType=Divide", "result=O:@div", "onFinished=T:3"),
                    N(3, "FloatRoundScriptAction", "value=2_result", "result=O:@round", "onFinished=T:4"),
                    N(4, "FloatClampScriptAction", "value=7.5", "min=-1", "max=2.25", "result=O:@clamp", "onFinished=T:5"),
                    N(5, "MathPowScriptAction", "f=2", "p=10", "result=O:@pow", "onFinished=T:6"),
                    N(6, "MathIntScriptAction", "inputA=3", "inputB=4", "calcType=ShiftLeft", "result=O:@shift", "onFinished=T:7"),
                    N(7, "IntClampScriptAction", "value=-8", "min=0", "max=10", "result=O:@iclamp", "onFinished=T:8"),
                    N(8, "MathClosestPowerOfTwoScriptAction", "input=100", "result=O:@closest", "onFinished=T:9"),
                    N(9, "MathNextPowerOfTwoScriptAction", "input=100", "result=O:@next", "onFinished=T:10"),
                    N(10, "MathIsPowerOfTwoScriptAction", "input=64", "onTrue=T:11", "onFalse=T:99"),
                    N(11, "RandomIntScriptAction", "minValue=3", "maxValue=6", "result=O:@rnd", "onFinished=T:12"),
                    N(12, "RandomFloatScriptAction", "minValue=-0.5", "maxValue=0.5", "result=O:@rndf", "onFinished=T:13"),
                    N(13, "MathRepeatScriptAction", "t=7.5", "length=2", "result=O:@repeat", "onFinished=T:14"),
                    N(14, "PrintLogScriptAction", "message=\"done\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\"")));
                Assert.Equal(new[] { "done" }, host.Log);
                Assert.Equal(new object[] { 3.5f, 4f, 2.25f, 1024f, 48, 0, 128, 128 },
                    Vars(sc, "div round clamp pow shift iclamp closest next"));
                Assert.InRange((int)Var(sc, "rnd"), 3, 5);
                Assert.InRange((float)Var(sc, "rndf"), -0.5f, 0.5f);
                Assert.Equal(1.5f, Var(sc, "repeat"));
            }
        }

        [Fact]
        public void VectorAndQuaternionMathAndSmoothDampKeepingItsVelocityInAVariable()
        {
            using (Host host = new Host())
            {
                // x cross y is z. From (1, 1, 1) to (4, 5, 1) is a 3-4-5 triangle, so the distance
                // is 5, and (3, 4) normalized is (0.6, 0.8). Moving from the origin toward (10, 0)
                // by at most 3 stops at (3, 0). A 90 degree turn about y takes (0, 0, 1) to (1, 0,
                // 0), and the quaternion converts back to (0, 90, 0). Nodes 9 and 10 both read x
                // and vel and write x, so the damping runs two steps.
                ScriptComponent sc = Run(host, Stage(new[] { "cross:UnityEngine.Vector3", "dist:System.Single", "norm:UnityEngine.Vector2", "toward:UnityEngine.Vector2",
                    "rotated:UnityEngine.Vector3", "euler:UnityEngine.Vector3", "x:System.Single", "vel:System.Single", "p:UnityEngine.Vector3", "pvel:UnityEngine.Vector3" },
                    N(2, "MathVec3ScriptAction", "inputA=(1, 0, 0)", "inputB=(0, 1, 0)", "calcType=Cross", "result=O:@cross", "onFinished=T:3"),
                    N(3, "Vec3DistScriptAction", "inputA=(1, 1, 1)", "inputB=(4, 5, 1)", "result=O:@dist", "onFinished=T:4"),
                    N(4, "NormalizeVec2ScriptAction", "input=(3, 4)", "result=O:@norm", "onFinished=T:5"),
                    N(5, "Vec2MoveTowardsScriptAction", "current=(0, 0)", "target=(10, 0)", "maxDistanceDelta=3", "result=O:@toward", "onFinished=T:6"),
                    N(6, "EulerQuaternionScriptAction", "eulerAngles=(0, 90, 0)", "onFinished=T:7"),
                    N(7, "QuaternionRotateScriptAction", "quaternion=6_quatResult", "vector=(0, 0, 1)", "result=O:@rotated", "onFinished=T:8"),
                    N(8, "QuaternionEulerScriptAction", "quaternion=6_quatResult", "eulerResult=O:@euler", "onFinished=T:9"),
                    N(9, "MathSmoothDampScriptAction", "current=@x", "target=10", "velocityVariable=@vel", "smoothTime=0.5", "result=O:@x", "onFinished=T:10"),
                    N(10, "MathSmoothDampScriptAction", "current=@x", "target=10", "velocityVariable=@vel", "smoothTime=0.5", "result=O:@x", "onFinished=T:11"),
                    N(11, "Vec3SmoothDampScriptAction", "current=(0, 0, 0)", "target=(0, 4, 0)", "velocityVariable=@pvel", "smoothTime=0.25", "result=O:@p")));
                Near(new Vector3(0, 0, 1), Var(sc, "cross"));
                Assert.Equal(5f, Var(sc, "dist"));
                Near(new Vector2(0.6f, 0.8f), Var(sc, "norm"));
                Near(new Vector2(3, 0), Var(sc, "toward"));
                Near(new Vector3(1, 0, 0), Var(sc, "rotated"));
                Near(new Vector3(0, 90, 0), Var(sc, "euler"));

                // The second damping step goes on from the velocity the first one left in the variable.
                float vel = 0f, x = Mathf.SmoothDamp(0f, 10f, ref vel, 0.5f);
                x = Mathf.SmoothDamp(x, 10f, ref vel, 0.5f);
                Assert.True(vel > 0f);
                Assert.Equal(x, (float)Var(sc, "x"), 4);
                Assert.Equal(vel, (float)Var(sc, "vel"), 4);
                // One step from the origin toward (0, 4, 0) with a 0.25 s smooth time, checked for
                // both position and velocity.
                Vector3 pvel = Vector3.zero, p = Vector3.SmoothDamp(Vector3.zero, new Vector3(0, 4, 0), ref pvel, 0.25f);
                Near(p, Var(sc, "p"));
                Near(pvel, Var(sc, "pvel"));
            }
        }

        [Fact]
        public void StringsCharsParsingAndEnumValues()
        {
            using (Host host = new Host())
            {
                // "{0}-{1:F1}" with x and 2.71 gives x-2.7. Splitting a,b;;c on ',' and ';'
                // without empty entries gives a, b and c, joined with + as a+b+c. hello world from
                // index 6 for 5 characters is world. The c in abcabc searched from index 3 within
                // 3 characters is at 5. " -42" parses to -42 and 2.5e1 to 25, and "self" matches
                // Space.Self only because case is ignored. up and ch start as 'a', so their new
                // values show that the nodes wrote them.
                ScriptComponent sc = Run(host, Stage(new[] { "fmt:System.String", "joined:System.String", "sub:System.String", "idx:System.Int32", "rep:System.String",
                    "trim:System.String", "up:System.Char='a'", "ch:System.Char='a'", "made:System.String", "n:System.Int32", "ok:System.Boolean", "f:System.Single",
                    "space:UnityEngine.Space=World", "key:UnityEngine.KeyCode=None", "last1:System.Int32", "last2:System.Int32" },
                    N(2, "StringFormatScriptAction", "format=\"{0}-{1:F1}\"", "argumentCount=2", "param-0=\"x\"", "param-1=2.71", "result=O:@fmt", "onFinished=T:3"),
                    N(3, "StringSplit1ScriptAction", "input=\"a,b;;c\"", "separators=[',', ';']", "count=10", "options=RemoveEmptyEntries", "onFinished=T:4"),
                    N(4, "StringJoin1ScriptAction", "separator=\"+\"", "strings=3_result", "result=O:@joined", "onFinished=T:5"),
                    N(5, "StringSubstring2ScriptAction", "str=\"hello world\"", "startIndex=6", "length=5", "result=O:@sub", "onFinished=T:6"),
                    N(6, "StringIndexOf2ScriptAction", "str=\"abcabc\"", "searchString=\"c\"", "startIndex=3", "count=3", "index=O:@idx", "onFinished=T:7"),
                    N(7, "StringReplaceScriptAction", "str=\"a-b-c\"", "findStr=\"-\"", "replaceStr=\".\"", "result=O:@rep", "onFinished=T:8"),
                    N(8, "StringTrimScriptAction", "input=\"  pad \"", "result=O:@trim", "onFinished=T:9"),
                    N(9, "CharToUpperScriptAction", "input='q'", "result=O:@up", "onFinished=T:10"),
                    N(10, "StringGetCharScriptAction", "input=\"xyz\"", "index=1", "result=O:@ch", "onFinished=T:11"),
                    N(11, "NewStringScriptAction2", "value=['h', 'e', 'l', 'l', 'o']", "index=1", "length=3", "result=O:@made", "onFinished=T:12"),
                    N(12, "IntParseScriptAction", "str=\" -42\"", "result=O:@n", "successful=O:@ok", "onFinished=T:13"),
                    N(13, "FloatParseScriptAction", "str=\"2.5e1\"", "result=O:@f", "onFinished=T:14"),
                    N(14, "EnumParseScriptAction", "enumType=type:UnityEngine.Space", "str=\"self\"", "ignoreCase=true", "result=O:@space", "onFinished=T:15"),
                    N(15, "EnumGetScriptAction", "enumType=type:UnityEngine.KeyCode", "input=Space", "result=O:@key", "onFinished=T:16"),
                    N(16, "StringLastIndexOf1ScriptAction", "str=\"banana\"", "searchString=\"an\"", "startIndex=5", "index=O:@last1", "onFinished=T:17"),
                    N(17, "StringLastIndexOf2ScriptAction", "str=\"banana\"", "searchString=\"an\"", "startIndex=5", "count=4", "index=O:@last2")));
                // In banana, searching back from index 5 finds the "an" at 3. With count 4 the
                // search covers indices 5 down to 2, which still holds it, so both nodes give 3.
                Assert.Equal(new object[] { "x-2.7", "a+b+c", "world", 5, "a.b.c", "pad", 'Q', 'y', "ell", -42, true, 25f, Space.Self, KeyCode.Space, 3, 3 },
                    Vars(sc, "fmt joined sub idx rep trim up ch made n ok f space key last1 last2"));
            }
        }

        [Fact]
        public void ConvertAndCastBetweenTypesAndUnityTypes()
        {
            using (Host host = new Host())
            {
                // 3.7 converts to 4, the text "2.5" to the double 2.5, and -2.5 floored is -3. 1
                // as a Space is Self. KeyCode.Space is 32 and converts to the text Space. 'A' is
                // 65 and 97 is 'a'. The holder has a Transform but no Rigidbody or Collider, so
                // conversions and casts to those types give null, while casts to Component give
                // the Transform itself.
                ScriptComponent sc = Run(host, Stage(new[] { "text:System.String=\"2.5\"", "key:UnityEngine.KeyCode=Space", "i:System.Int32", "d:System.Double", "b:System.Boolean",
                    "floor:System.Int32", "space:UnityEngine.Space=World", "code:System.Int32", "ci:System.Int32", "c:System.Char='x'", "str:System.String",
                    "comp:UnityEngine.Component", "body:UnityEngine.Rigidbody", "cast:UnityEngine.Component", "miss:UnityEngine.Collider" },
                    N(2, "ConvertToIntScriptAction", "value=3.7", "result=O:@i", "onFinished=T:3"),
                    N(3, "ConvertToDoubleScriptAction", "value=@text", "result=O:@d", "onFinished=T:4"),
                    N(4, "ConvertToBoolScriptAction", "value=\"True\"", "result=O:@b", "onFinished=T:5"),
                    N(5, "FloatToIntScriptAction", "input=-2.5", "convType=Floor", "result=O:@floor", "onFinished=T:6"),
                    N(6, "IntToEnumScriptAction", "input=1", "enumType=type:UnityEngine.Space", "result=O:@space", "onFinished=T:7"),
                    N(7, "EnumToIntScriptAction", "input=@key", "result=O:@code", "onFinished=T:8"),
                    N(8, "CharToIntScriptAction", "input='A'", "result=O:@ci", "onFinished=T:9"),
                    N(9, "IntToCharScriptAction", "input=97", "result=O:@c", "onFinished=T:10"),
                    N(10, "ConvertToStringScriptAction", "value=@key", "result=O:@str", "onFinished=T:11"),
                    N(11, "ActorTransformScriptAction", "actor=actor:this", "onFinished=T:12"),
                    N(12, "ObjToComponentScriptAction", "input=11_result", "output=O:@comp", "onFinished=T:13"),
                    N(13, "ObjToRigidbodyScriptAction", "input=11_result", "output=O:@body", "onFinished=T:14"),
                    N(14, "CastingTypeScriptAction", "input=11_result", "castType=type:UnityEngine.Component", "output=O:@cast", "onFinished=T:15"),
                    N(15, "CastingTypeScriptAction", "input=11_result", "castType=type:UnityEngine.Collider", "output=O:@miss", "onFinished=T:16"),
                    N(16, "CastingTypeScriptAction", "input=11_result", "castType=type:UnityEngine.RectTransform", "onFinished=T:17"),
                    N(17, "PrintLogArgScriptAction", "message=\"rect {0}\"", "arg=16_output")));
                Assert.Equal(new object[] { 4, 2.5, true, -3, Space.Self, 32, 65, 'a', "Space" },
                    Vars(sc, "i d b floor space code ci c str"));
                Assert.Same(sc.transform, Var(sc, "comp"));
                Assert.Null(Var(sc, "body"));
                Assert.Same(sc.transform, Var(sc, "cast"));
                Assert.Null(Var(sc, "miss"));
                // The failed RectTransform cast leaves node 16's output formatting as an empty
                // string after "rect ".
                Assert.Equal(new[] { "rect " }, host.Log);
            }
        }

        [Fact]
        public void ArraysLoopsBreakAndDefines()
        {
            using (Host host = new Host())
            {
                // The define list is expected under CytaZa/ScriptDefineList.txt in ResourcesFolder
                // and is held in ScriptDefines' private static defineList. Clearing that field
                // makes this run use the file, which defines GAME_DEMO and SECOND.
                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nodes-defines-" + Guid.NewGuid());
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "CytaZa"));
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "CytaZa", "ScriptDefineList.txt"), "GAME_DEMO\nSECOND\n");
                EngineHost.ResourcesFolder = folder;
                typeof(ScriptDefines).GetField("defineList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

                // CreateArray makes an int array [0, 0]. Item 1 is set to 5, 7 is added to give
                // [0, 5, 7], and index 0 is removed to give [5, 7] in arr. 7 is at index 1, 9 is
                // absent so has turns false, and the length is 2. The for loop logs 0 and 1 and
                // breaks at 2 out of its five runs. Each while loop flips go on its first pass, so
                // each runs once. The run is given six frames.
                ScriptComponent sc = Run(host, Stage(new[] { "arr:System.Int32[]=[]", "idx:System.Int32", "has:System.Boolean=true", "len:System.Int32", "go:System.Boolean=true" },
                    N(2, "CreateArrayScriptAction", "elementType=type:System.Int32", "length=2", "onFinished=T:3"),
                    N(3, "ArraySetItemScriptAction", "array=2_array", "index=1", "item=5", "onFinished=T:4"),
                    N(4, "ArrayAddItemScriptAction", "array=2_array", "item=7", "onFinished=T:5"),
                    N(5, "ArrayRemoveAtScriptAction", "array=4_result", "index=0", "result=O:@arr", "onFinished=T:6"),
                    N(6, "ArrayIndexOfScriptAction", "array=@arr", "item=7", "index=O:@idx", "onFinished=T:7"),
                    N(7, "ArrayContainsScriptAction", "array=@arr", "item=9", "result=O:@has", "onFinished=T:8"),
                    N(8, "ArrayLengthScriptAction", "array=@arr", "length=O:@len", "onFinished=T:9"),
                    N(9, "ForEachInArray", "array=@arr", "onIteration=T:20", "onFinished=T:10"),
                    N(20, "PrintLogArgScriptAction", "message=\"item {0}\"", "arg=9_item"),
                    N(10, "ForLoop1ScriptAction", "runCount=5", "onIteration=T:21", "onFinished=T:11"),
                    N(21, "IntBranchScriptAction", "inputA=10_index", "inputB=2", "compareType=EqualTo", "onTrue=T:22", "onFalse=T:23"),
                    N(22, "BreakLoopScriptAction"),
                    N(23, "PrintLogArgScriptAction", "message=\"for {0}\"", "arg=10_index"),
                    N(11, "WhileLoopScriptAction", "condition=@go", "oncePerFrame=true", "onIteration=T:24", "onFinished=T:12"),
                    N(24, "SetVariableValueScriptAction", "variable=@go", "setValue=false", "onFinished=T:25"),
                    N(25, "PrintLogScriptAction", "message=\"while\""),
                    N(12, "WhileNotLoopScriptAction", "condition=@go", "oncePerFrame=true", "onIteration=T:26", "onFinished=T:13"),
                    N(26, "SetVariableValueScriptAction", "variable=@go", "setValue=true", "onFinished=T:27"),
                    N(27, "PrintLogScriptAction", "message=\"while not\""),
                    N(13, "EvaluateDefineScriptAction", "expression=\"GAME_DEMO && !MISSING\"", "onTrue=T:14", "onFalse=T:99"),
                    N(14, "EvaluateDefineScriptAction", "expression=\"MISSING || (SECOND && !GAME_DEMO)\"", "onTrue=T:99", "onFalse=T:16"),
                    N(16, "EvaluateDefineScriptAction", "expression=\"(!SECOND && !GAME_DEMO) || !MISSING\"", "onTrue=T:17", "onFalse=T:99"),
                    N(17, "EvaluateDefineScriptAction", "expression=\"MISSING && SECOND || GAME_DEMO\"", "onTrue=T:18", "onFalse=T:99"),
                    N(18, "EvaluateDefineScriptAction", "expression=\"!(SECOND)\"", "onTrue=T:99", "onFalse=T:15"),
                    N(15, "PrintLogScriptAction", "message=\"defines\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\"")), 6);
                // The run has finished its frames before the temporary folder is removed.
                System.IO.Directory.Delete(folder, true);

                Assert.Equal(new object[] { new[] { 5, 7 }, 1, false, 2 },
                    Vars(sc, "arr idx has len"));
                // GAME_DEMO && !MISSING is true and MISSING || (SECOND && !GAME_DEMO) is false.
                // (!SECOND && !GAME_DEMO) || !MISSING is true. MISSING && SECOND || GAME_DEMO is
                // true, which rules out grouping the && to its right. !(SECOND) is false and leads
                // to node 15.
                Assert.Equal(new[] { "item 5", "item 7", "for 0", "for 1", "while", "while not", "defines" }, host.Log);
            }
        }

        [Fact]
        public void DateTimeAndTimeSpanParseCalculateAndFormat()
        {
            using (Host host = new Host())
            {
                // Only the second format fits 31.12.2023 23:30, while 2024-02-29 fits the first,
                // so ok is true. Adding 1.5 days gives 2024-01-02 11:30. From 2023-12-31 23:30 to
                // 2024-02-29 is 60 days less 23.5 hours, which is 59 days 30 minutes. That date is
                // a Thursday. 2100 is divisible by 100 but not 400, so it is not a leap year. 90
                // minutes plus 30 seconds is 5430 seconds, and 1.02:03:04 parses and prints back
                // unchanged.
                ScriptComponent sc = Run(host, Stage(new[] { "exact:System.DateTime", "tried:System.DateTime", "ok:System.Boolean",
                    "later:System.DateTime", "gap:System.TimeSpan", "day:System.DayOfWeek=Monday", "leap:System.Boolean",
                    "total:System.Double", "text:System.String" },
                    N(2, "DateTimeCallParseExact2", "s=\"31.12.2023 23:30\"", "formats=[\"yyyy-MM-dd\", \"dd.MM.yyyy HH:mm\"]", "style=None", "result=O:@exact", "onFinished=T:3"),
                    N(3, "DateTimeCallTryParseExact1", "s=\"2024-02-29\"", "formats=[\"yyyy-MM-dd\", \"dd.MM.yyyy HH:mm\"]", "style=None", "success=O:@ok", "result=O:@tried", "onFinished=T:4"),
                    N(4, "DateTimeCallAddDays", "dateTime=@exact", "value=1.5", "result=O:@later", "onFinished=T:5"),
                    N(5, "DateTimeCallSubtract0", "dateTime=@tried", "value=@exact", "result=O:@gap", "onFinished=T:6"),
                    N(6, "DateTimeGetDayOfWeek", "dateTime=@tried", "result=O:@day", "onFinished=T:7"),
                    N(7, "DateTimeCallIsLeapYear", "year=2100", "result=O:@leap", "onFinished=T:8"),
                    N(8, "TimeSpanCallFromMinutes", "value=90", "onFinished=T:9"),
                    N(9, "TimeSpanCallAdd", "timeSpan=8_result", "ts=\"00:00:30\"", "onFinished=T:10"),
                    N(10, "TimeSpanGetTotalSeconds", "timeSpan=9_result", "result=O:@total", "onFinished=T:11"),
                    N(11, "TimeSpanCallParse", "s=\"1.02:03:04\"", "onFinished=T:12"),
                    N(12, "TimeSpanCallToString", "timeSpan=11_result", "result=O:@text")));
                Assert.Equal(new object[] { new DateTime(2023, 12, 31, 23, 30, 0), true, new DateTime(2024, 2, 29), new DateTime(2024, 1, 2, 11, 30, 0), new TimeSpan(59, 0, 30, 0), DayOfWeek.Thursday, false, 5430.0, "1.02:03:04" },
                    Vars(sc, "exact ok tried later gap day leap total text"));
            }
        }

        [Fact]
        public void ReflectionGetsAndSetsFieldsAndPropertiesAndCallsMethods()
        {
            using (Host host = new Host())
            {
                // localPosition is set to (1, 2, 3) and Translate moves the unrotated holder by
                // (0, 0, 10), so position reads (1, 2, 13). Vector3 is a struct, so the changed
                // copy reaches v through result as (1, 5, 1). The static ScreenWidth is read with
                // no object, and the test expects 1920. Method names carry their parameter types
                // to pick the overload, and the param- ports carry the parameter names.
                ScriptComponent sc = Run(host, Stage(new[] { "pos:UnityEngine.Vector3", "v:UnityEngine.Vector3=(1, 1, 1)", "w:System.Int32", "max:System.Single" },
                    N(2, "ActorTransformScriptAction", "actor=actor:this", "onFinished=T:3"),
                    N(3, "ReflectionSetPropertyScriptAction", "reflectionType=type:UnityEngine.Transform", "obj=2_result", "propertyName=\"localPosition\"", "input=(1, 2, 3)", "onFinished=T:4"),
                    N(4, "ReflectionCallMethodScriptAction", "reflectionType=type:UnityEngine.Transform", "obj=2_result", "methodName=\"Translate(UnityEngine.Vector3)\"", "param-translation=(0, 0, 10)", "onFinished=T:5"),
                    N(5, "ReflectionGetPropertyScriptAction", "reflectionType=type:UnityEngine.Transform", "obj=2_result", "propertyName=\"position\"", "result=O:@pos", "onFinished=T:6"),
                    N(6, "ReflectionSetFieldScriptAction", "reflectionType=type:UnityEngine.Vector3", "obj=@v", "fieldName=\"y\"", "input=5", "result=O:@v", "onFinished=T:7"),
                    N(7, "ReflectionGetFieldScriptAction", "reflectionType=type:UnityEngine.EngineHost", "fieldName=\"ScreenWidth\"", "result=O:@w", "onFinished=T:8"),
                    N(8, "ReflectionCallMethodScriptAction", "reflectionType=type:UnityEngine.Mathf", "methodName=\"Max(float,float)\"", "param-a=3", "param-b=7.5", "result=O:@max")));
                Assert.Equal(new Vector3(1, 2, 13), sc.transform.position);
                Assert.Equal(new object[] { new Vector3(1, 2, 13), new Vector3(1, 5, 1), 1920, 7.5f },
                    Vars(sc, "pos v w max"));
            }
        }

        [Fact]
        public void ScriptControlActivatesWaitsDeactivatesAndRunsAFunctionInParallel()
        {
            using (Host host = new Host())
            {
                // The second holder starts inactive. Its stage logs, pauses 0.05 s, logs again and
                // exits, so the main script has an end to wait for.
                ScriptActivator other = Host.AddHolder<ScriptActivator>(new GameObject("other"), Host.Asset(Stage(new string[0],
                    N(2, "PrintLogScriptAction", "message=\"other ran\"", "onFinished=T:3"),
                    N(3, "PauseScriptAction", "pauseTime=0.05", "onFinished=T:4"),
                    N(4, "PrintLogScriptAction", "message=\"other done\"", "onFinished=T:5"),
                    N(5, "StageExitScriptAction"))), ("activateAtStart", false));
                string main = Stage(new[] { "me:CytaZa.Script", "holder:CytaZa.IScriptHolder", "count:System.Int32" },
                    N(2, "GetCurrentScriptScriptAction", "script=O:@me", "onFinished=T:3"),
                    N(3, "GetCurrentScriptHolderScriptAction", "scriptHolder=O:@holder", "onFinished=T:4"),
                    N(4, "ScriptActivateScriptAction", "script=@other", "onFinished=T:5"),
                    N(5, "ScriptWaitForFinishScriptAction", "script=@other", "onFinished=T:6"),
                    N(6, "SetVariableValueScriptAction", "variable=@count", "setValue=3", "onFinished=T:7"),
                    N(7, "ParallelFunctionScriptAction", "function=func:Work", "commonArg=\"n\"", "items=[1, 2, 3]", "onFinished=T:8"),
                    N(8, "ScriptActivateScriptAction", "script=@other", "onFinished=T:9"),
                    N(9, "ScriptDeactivateScriptAction", "script=@other", "onFinished=T:10"),
                    N(10, "PrintLogScriptAction", "message=\"end\""));
                // The library declares the variable other and the function Work. Work's
                // ParallelParameter node gives each parallel call the shared argument and its own
                // item, and the format joins them, so n with 1, 2 and 3 logs n1, n2 and n3.
                string library = "<library>\n<variable name=\"other\" type=CytaZa.ScriptActivator public=1>null</variable>\n<function name=\"Work\" public=\"1\">\n"
                    + N(1, "FunctionEntryScriptEvent", "event=1", "automaticExit=true", "onEvent=T:3")
                    + N(2, "ParallelParameterScriptNode", "commonArgType=type:System.String", "myArgType=type:System.Int32")
                    + N(3, "StringFormatScriptAction", "format=\"{0}{1}\"", "argumentCount=2", "param-0=2_commonArg", "param-1=2_myArg", "onFinished=T:4")
                    + N(4, "PrintLogArgScriptAction", "message=\"{0}\"", "arg=3_result")
                    + "</function>\n</library>\n";
                // The library goes in front of the stage, inside the actor that Stage writes.
                main = main.Replace("<stage index=0", library + "<stage index=0");
                ScriptComponent sc = Host.AddHolder<ScriptComponent>(new GameObject("main"), Host.Asset(main),
                    ("serializedProps", new[] { new ScriptComponent.SerializedProperty("other", other) }));
                Host.Frames(30);

                Assert.DoesNotContain(host.Log, l => l.StartsWith("Error"));
                Assert.Same(sc.Script, Var(sc, "me"));
                Assert.Same(sc, Var(sc, "holder"));
                Assert.Equal(3, Var(sc, "count"));
                // other is activated and waited for, so both its lines come first, and then count
                // is set to 3. The three parallel calls log in item order. other is then activated
                // and at once deactivated; this is expected to log nothing more and leave it
                // inactive.
                Assert.Equal(new[] { "other ran", "other done", "n1", "n2", "n3", "end" }, host.Log);
                Assert.False(other.Script.IsActive);
            }
        }

        private static GameObject Actor(string name, Vector3 position)
        {
            // Places the object and links it under the given actor name, so that actor:Name
            // references in the script reach it.
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<ScriptActorLink>().SetActorName(name);
            return go;
        }

        [Fact]
        public void ActorsAndTheDraftNodesMoveTurnNavigateAndJoinFlows()
        {
            using (Host host = new Host())
            {
                GameObject enemy = Actor("Enemy", new Vector3(0, 0, 10));
                BoxCollider box = enemy.AddComponent<BoxCollider>();
                GameObject walker = Actor("Walker", Vector3.zero);
                // Enemy gets a BoxCollider for the component lookup, and Walker gets a
                // NavMeshAgent for the navigation node.
                UnityEngine.AI.NavMeshAgent agent = walker.AddComponent<UnityEngine.AI.NavMeshAgent>();
                string stage = Stage(new[] { "enemyPos:UnityEngine.Vector3", "col:UnityEngine.BoxCollider", "found:System.Boolean", "scale:UnityEngine.Vector3" },
                    N(2, "ActorSetPosScriptAction", "actor=actor:this", "local=false", "newPos=(10, 0, 0)", "onFinished=T:3"),
                    N(3, "ActorPositionScriptAction", "actor=actor:Enemy", "local=false", "resultPosition=O:@enemyPos", "onFinished=T:4"),
                    N(4, "ActorGetComponentScriptAction", "actor=actor:Enemy", "componentType=type:UnityEngine.BoxCollider", "options=CurrentOnly", "component=O:@col", "onFinished=T:5"),
                    N(5, "ActorTransformScriptAction", "actor=actor:Enemy", "onFinished=T:6"),
                    N(6, "TransformGetActorScriptAction", "transform=5_result", "isFound=O:@found", "onFinished=T:7"),
                    N(7, "ActorEqualsScriptAction", "actorA=6_actor", "actorB=actor:Enemy", "onTrue=T:8", "onFalse=T:99"),
                    N(8, "ActorScaleScriptAction", "actor=actor:Walker", "lossy=true", "resultScale=O:@scale", "onFinished=T:9"),
                    N(9, "ActorRotateTowardsActorScriptAction", "actor=actor:this", "otherActor=actor:Enemy", "time=0.1", "onFinished=T:10"),
                    N(10, "DebugStopWatchScriptAction", "name=\"walk\"", "onFinished=T:11"),
                    N(11, "ActorNavigateScriptAction", "actor=actor:Walker", "navPosition=(0, 0, 5)", "onFinished=T:12"),
                    N(12, "PauseFramesScriptAction", "frameCount=3", "onFinished=T:13"),
                    N(13, "WaitExecutesScriptAction", "waitCount=2", "onFinished=T:14"),
                    N(14, "PrintLogScriptAction", "message=\"joined\"", "onFinished=T:15"),
                    N(15, "ActorTransformScriptAction", "actor=actor:Walker", "onFinished=T:16"),
                    N(16, "ActorLookAtScriptAction", "actor=actor:this", "lookAt=15_result", "rotationTime=0.05"),
                    N(30, "PrintLogScriptAction", "message=\"side path\"", "onFinished=T:13"),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\""));
                // Declares the actors Enemy and Walker in the script and makes the entrypoint
                // trigger node 30 as well. Node 30 logs side path and reaches the join at node 13
                // first, so joined follows only once the navigation and the three-frame pause
                // arrive too.
                ScriptComponent sc = Run(host, stage.Replace("onEvent=T:2", "onEvent=T:2,30").Replace("<stage", "<actor name=\"Enemy\">\n<actor name=\"Walker\">\n<stage"), 20);

                Assert.Equal(new Vector3(10, 0, 0), sc.transform.position);
                Assert.Equal(new Vector3(0, 0, 10), Var(sc, "enemyPos"));
                Assert.Same(box, Var(sc, "col"));
                Assert.Equal(true, Var(sc, "found"));
                Assert.Equal(Vector3.one, Var(sc, "scale"));
                // Turning from (10, 0, 0) toward Enemy at (0, 0, 10) faces along (-10, 0, 10).
                Near(new Vector3(-10, 0, 10).normalized, sc.transform.forward);
                Assert.Equal(new[] { "side path" }, host.Log);

                // The walker goes the straight line at its speed; the flow waits for it, three more frames, then the join.
                Assert.InRange(walker.transform.position.z, 0.1f, 2f);
                Assert.True(agent.hasPath);
                Host.Frames(100);
                Near(new Vector3(0, 0, 5), walker.transform.position);
                Assert.False(agent.hasPath);
                // The stopwatch reports once everything it triggered has finished.
                Assert.Equal(new[] { "side path", "joined" }, host.Log.Take(2));
                // Only the stopwatch's name and a two-digit frame count starting with 9 are fixed.
                Assert.Matches(@"^\[Stopwatch\] 'walk' time: .* \(9\d frames\)$", host.Log[2]);
                // The holder keeps turning to look at the walker.
                Host.Frames(30);
                // The walker now stands at (0, 0, 5), so from (10, 0, 0) the holder faces along
                // (-10, 0, 5).
                Near(new Vector3(-10, 0, 5).normalized, sc.transform.forward);
            }
        }

        [Fact]
        public void PortsThatOnModifiedRemakesOrRetypesKeepTheirValuesAndBindingsInEveryCopyAndWhenWritten()
        {
            using (Host host = new Host())
            {
                // The format node's param- ports follow argumentCount: a literal, the variable
                // name and node 2's concatenation xy, giving "hi Ada xy". EnumGet's input and
                // result take the type named by enumType.
                string stage = Stage(new[] { "name:System.String=\"Ada\"", "key:UnityEngine.KeyCode=None" },
                    N(2, "StringConcatScriptAction", "stringA=\"x\"", "stringB=\"y\"", "onFinished=T:3"),
                    N(3, "StringFormatScriptAction", "format=\"{0} {1} {2}\"", "argumentCount=3", "param-0=\"hi\"", "param-1=@name", "param-2=2_result", "onFinished=T:4"),
                    N(4, "PrintLogArgScriptAction", "message=\"{0}\"", "arg=3_result", "onFinished=T:5"),
                    N(5, "EnumGetScriptAction", "enumType=type:UnityEngine.KeyCode", "input=Escape", "result=O:@key"));
                TextAsset asset = Host.Asset(stage);
                ScriptComponent a = Host.Run(asset, "a");
                ScriptComponent b = Host.Run(asset, "b");
                Host.Frames(1);
                // Each holder runs its own copy of the one parsed script.
                Assert.Equal(new[] { "hi Ada xy", "hi Ada xy" }, host.Log);
                Assert.Equal(KeyCode.Escape, Var(a, "key"));
                Assert.Equal(KeyCode.Escape, Var(b, "key"));

                // In editor mode and not playing, a fresh Script parsed from the same text is
                // written back with ScriptWriter. The output must still carry each port line
                // unchanged, literals and bindings alike.
                EngineHost.IsEditor = true;
                EngineHost.IsPlaying = false;
                Script editable = new Script(false, false, Guid.Empty, "rules", "rules");
                editable.Parse(new System.IO.StringReader(asset.text));
                System.IO.StringWriter text = new System.IO.StringWriter();
                // The using disposes the writer before the text is read.
                using (ScriptWriter writer = new ScriptWriter(text)) editable.Serialize(writer, true);
                string written = text.ToString();
                // Each expected line must stand alone between newlines. Carriage returns are
                // dropped first, so line endings do not matter.
                foreach (string line in new[] { "argumentCount=3", "param-0=\"hi\"", "param-1=@name", "param-2=2_result", "input=Escape", "result=O:@key" })
                    Assert.Contains("\n" + line + "\n", written.Replace("\r", ""));
            }
        }

        [Fact]
        public void BreakLeavesOnlyTheInnermostLoopAndALoopVariableStepsToItsLimit()
        {
            using (Host host = new Host())
            {
                // ForLoop2 starts i at 10 and steps by -3 while i > 4, so it runs at 10 and 7 and
                // stops at 4. i keeps that value, so the last line reads end 4. In each run the
                // inner ForEach logs a and b and breaks at c. The break leaves only that inner
                // loop, and the outer one goes on.
                Run(host, Stage(new[] { "i:System.Int32" },
                    N(2, "ForLoop2ScriptAction", "variable=@i", "initialValue=10", "compareType=GreaterThan", "compareValue=4", "step=-3", "onIteration=T:3", "onFinished=T:9"),
                    N(3, "ForEachScriptAction", "itemType=type:System.String", "itemCount=3", "param-0=\"a\"", "param-1=\"b\"", "param-2=\"c\"", "onIteration=T:4"),
                    N(4, "StringEqualsScriptAction", "stringA=3_item", "stringB=\"c\"", "ignoreCase=false", "onTrue=T:5", "onFalse=T:6"),
                    N(5, "BreakLoopScriptAction"),
                    N(6, "StringFormatScriptAction", "format=\"{0}{1}\"", "argumentCount=2", "param-0=@i", "param-1=3_item", "onFinished=T:7"),
                    N(7, "PrintLogArgScriptAction", "message=\"{0}\"", "arg=6_result"),
                    N(9, "PrintLogArgScriptAction", "message=\"end {0}\"", "arg=@i")));
                Assert.Equal(new[] { "10a", "10b", "7a", "7b", "end 4" }, host.Log);
            }
        }

        [Fact]
        public void ABranchFinishesAfterItsPathAndAnExecuteOnAllNodeWaitsForEveryTrigger()
        {
            using (Host host = new Host())
            {
                // The entrypoint is rewritten to trigger nodes 2 and 6. The branch takes onTrue
                // into a two-frame pause before logging its result, and onFinished fires only
                // after that path, so after branch follows path True. Node 8 runs in ExecuteOnAll
                // mode and waits until both node 4 and node 6, after its six-frame pause, have
                // triggered it.
                string stage = Stage(new string[0],
                    N(2, "BoolBranch1ScriptAction", "input=true", "onTrue=T:3", "onFalse=T:99", "onFinished=T:4"),
                    N(3, "PauseFramesScriptAction", "frameCount=2", "onFinished=T:5"),
                    N(5, "PrintLogArgScriptAction", "message=\"path {0}\"", "arg=2_result"),
                    N(4, "PrintLogScriptAction", "message=\"after branch\"", "onFinished=T:8"),
                    N(6, "PauseFramesScriptAction", "frameCount=6", "onFinished=T:8"),
                    N(8, "PrintLogScriptAction", "executeMode=ExecuteOnAll", "message=\"all in\""),
                    N(99, "PrintLogScriptAction", "message=\"wrong path\""));
                Run(host, stage.Replace("onEvent=T:2", "onEvent=T:2,6"), 4);
                // Four frames in, node 6 is still pausing, so all in has not been logged; six more
                // frames let it through.
                Assert.Equal(new[] { "path True", "after branch" }, host.Log);
                Host.Frames(6);
                Assert.Equal(new[] { "path True", "after branch", "all in" }, host.Log);
            }
        }
    }
}
