/*
 * Tests that drive the resource manager through a throwaway game folder and assert on its
 * database, lookups, scene components and events. Each test builds a Game, which points the static
 * EngineHost paths at a fresh temporary folder, clears GlobalParameters and the cloud
 * configuration, and subscribes itself to ResourceEventManager to record callbacks as strings.
 * Game.Start writes an optional compressed database into streaming assets and then runs
 * ResourceDatabase's static constructor again, so every start reads the current folder state. Time
 * moves only through Host.Frames, and Game.Until mixes frames with short sleeps so thread-pool
 * downloads can finish. Because that state is static, each Game must be disposed before the next
 * test builds its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CytaZa;
using ResourceManager;
using ResourceManager.Cloud;
using ResourceManager.Components;
using ResourceManager.Databases;
using ResourceManager.Events;
using ResourceManager.Rules;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Tests
{
    /// <summary>The resource manager (010, 011): the database from the program's start, lookups, components and events.</summary>
    public class ResourceTests
    {
        /// <summary>A game folder (streaming assets, persistent data, Resources) and the program's start over it.</summary>
        private sealed class Game : IDisposable, IResourceEventsSubscriber
        {
            /// <summary>
            /// Disposed in Dispose after the event subscription is dropped and before the folder is
            /// deleted.
            /// </summary>
            public readonly Host Host = new Host();
            /// <summary>
            /// A GUID in "N" format (32 hex digits, no hyphens) gives each Game its own folder, so
            /// tests never read each other's databases or bundles. Dispose deletes the whole tree,
            /// including persistent data.
            /// </summary>
            public readonly string Root = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// Filled by the IResourceEventsSubscriber callbacks below, for example "loaded
            /// Props/Oak spot". Tests clear it before the step they check.
            /// </summary>
            public readonly List<string> Events = new List<string>();
            public string Streaming => Path.Combine(Root, "StreamingAssets");

            public Game()
            {
                // CreateDirectory also creates every missing parent, so this one call makes Root,
                // StreamingAssets and LocalBundles. Persistent and Resources are left for the code
                // under test or the test to create.
                Directory.CreateDirectory(Path.Combine(Streaming, "LocalBundles"));
                // These static paths must be set before Start, because the rerun static
                // constructor reads them to find the bundled and downloaded databases.
                EngineHost.StreamingAssetsPath = Streaming;
                EngineHost.PersistentDataPath = Path.Combine(Root, "Persistent");
                EngineHost.ResourcesFolder = Path.Combine(Root, "Resources");
                // GlobalParameters is static. Clearing it stops an earlier test's values from
                // being filled into this test's paths, bundle ids and tags.
                GlobalParameters.Clear();
                // Resets the cloud configuration, so a download only reaches an endpoint that the
                // test itself configures.
                ResourceCloud.UpdateCloudConfiguration(null);
                // From here on, load, failure, progress and all-loaded callbacks are appended to
                // Events.
                ResourceEventManager.Subscribe(this);
            }

            public void Dispose()
            {
                // Unsubscribing first stops later tests' callbacks from reaching this disposed
                // Game's list.
                ResourceEventManager.Unsubscribe(this);
                Host.Dispose();
                // The recursive flag deletes bundles, databases and cloud folders along with Root.
                Directory.Delete(Root, true);
            }

            /// <summary>"bundle|Path/Name|Type|tag,tag" lines: a database; each resource's file name is its name in lower case.</summary>
            public static ResourceDatabaseInfo Db(params string[] lines)
            {
                // Example: "props|Props/Oak|GameObject|tree,big" gives bundle "props" with Path
                // "Props/Oak", FileName "oak.asset", Type "UnityEngine.GameObject" and Tags
                // ["tree","big"]. A line without a fourth field gets null Tags. GroupBy keeps
                // bundles in order of first appearance and resources in line order. ToLower uses
                // the current culture.
                return new ResourceDatabaseInfo
                {
                    Bundles = lines.Select(l => l.Split('|')).GroupBy(p => p[0]).Select(g => new ResourceDatabaseInfo.BundleInfo
                    {
                        ID = g.Key,
                        Resources = g.Select(p => new ResourceDatabaseInfo.ResourceInfo
                        {
                            Path = p[1], FileName = p[1].Split('/').Last().ToLower() + ".asset",
                            Type = "UnityEngine." + p[2], Tags = p.Length > 3 ? p[3].Split(',') : null
                        }).ToArray()
                    }).ToArray()
                };
            }

            /// <summary>
            /// Writes the same compressed JSON form that the database reads: the streaming-assets
            /// copy, an archive entry and a cloud response body.
            /// </summary>
            public static void WriteDb(string path, ResourceDatabaseInfo info)
            {
                // Creates the parent folder, since streaming assets or Root may have no such
                // subfolder yet.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // The nested usings dispose the compression stream before the file, so the
                // compressed tail is flushed while the file is still open.
                using (FileStream file = File.Create(path))
                using (Stream deflater = Compression.CreateCompressionStream(file, CompressionLevel.Maximum))
                    Json.Serialize(info, deflater, true);
            }

            /// <summary>Bundle files in LocalBundles holding these asset names.</summary>
            public void Bundles(params string[] idAndAssets)
            {
                // Each entry is "id:asset,asset". For example, "props:oak,pine,rock" writes
                // LocalBundles/props with the lines assets/oak.asset, assets/pine.asset and
                // assets/rock.asset. These match the lower-case file names that Db gives. An entry
                // without a colon makes p[1] throw.
                foreach (string b in idAndAssets)
                {
                    string[] p = b.Split(':');
                    File.WriteAllLines(Path.Combine(Streaming, "LocalBundles", p[0]), p[1].Split(',').Select(a => "assets/" + a + ".asset"));
                }
            }

            /// <summary>The program's start: the database's static constructor, run again over this game folder.</summary>
            public void Start(ResourceDatabaseInfo? bundled = null)
            {
                // Start() with no argument keeps whatever bundled database is already in streaming
                // assets, or none if it was deleted.
                if (bundled.HasValue) WriteDb(Path.Combine(Streaming, ResourceDatabase.ResourceDatabaseFileName), bundled.Value);
                // The runtime runs a type initializer only once, and C# cannot call it directly. A
                // DynamicMethod tied to ResourceDatabase's module, with visibility checks skipped
                // (the last argument), can emit a plain call to it, so the static constructor runs
                // again over the current folder.
                System.Reflection.Emit.DynamicMethod start = new System.Reflection.Emit.DynamicMethod("start", null, Type.EmptyTypes, typeof(ResourceDatabase).Module, true);
                System.Reflection.Emit.ILGenerator il = start.GetILGenerator();
                // TypeInitializer is the static constructor's ConstructorInfo. It is null for a
                // type without one, and Emit would then throw.
                il.Emit(System.Reflection.Emit.OpCodes.Call, typeof(ResourceDatabase).TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                // Invoked with no target or arguments, since the method is static and takes no
                // parameters.
                start.Invoke(null, null);
            }

            /// <summary>Frames until the condition holds, with time for downloads (tasks of the thread pool) between them.</summary>
            public static void Until(Func<bool> condition)
            {
                // The condition is checked before each wait, so one already true returns at once.
                // There are at most 500 rounds of a 2 ms sleep and one frame, then the method
                // returns quietly and leaves the failure to the asserts that follow.
                for (int i = 0; i < 500 && !condition(); i++) { System.Threading.Thread.Sleep(2); Host.Frames(1); }
            }

            /// <summary>
            /// Mimics a component placed in a scene, whose serialized private fields are set before
            /// it wakes.
            /// </summary>
            public static T Scene<T>(GameObject go, ResourceFilterRules rules, params (string field, object value)[] fields) where T : MonoBehaviour
            {
                // On an inactive GameObject, Unity defers Awake and OnEnable of an added component
                // until activation, so the fields below are in place when they run.
                go.SetActive(false);
                T component = go.AddComponent<T>();
                // "rules" is prepended, so it is set first and every call sets it. Each name is
                // looked up on T and then on each base type with DeclaredOnly, which reaches
                // private fields declared on a base class. A name found on several levels is set
                // on each one, and a name found on none is skipped without error.
                foreach (var (field, value) in fields.Prepend(("rules", (object)rules)))
                    for (Type t = typeof(T); t != null; t = t.BaseType)
                        t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)?.SetValue(component, value);
                // Activation runs Awake and OnEnable, which start loading with the injected
                // fields.
                go.SetActive(true);
                return component;
            }

            void IResourceEventsSubscriber.OnAllResourcesLoaded() { Events.Add("all"); }
            /// <summary>
            /// Concatenation turns a null resource into an empty string, so a failure with no
            /// resource reads "failed  none" with two spaces. The parent's name is the last word
            /// that tests split on.
            /// </summary>
            void IResourceEventsSubscriber.OnResourceFailedToLoad(ResourceBehaviour b, Resource r, Transform parent) { Events.Add("failed " + r + " " + parent.name); }
            void IResourceEventsSubscriber.OnResourceLoaded(ResourceBehaviour b, Resource r, Transform parent, UnityEngine.Object spawned) { Events.Add("loaded " + r + " " + parent.name); }
            /// <summary>
            /// The float uses default formatting in the current culture, for example "progress
            /// 0.33333334" for one third.
            /// </summary>
            void IResourceEventsSubscriber.OnResourcesLoadingProgress(float progress) { Events.Add("progress " + progress); }
        }

        private static ResourceFilterRules Tags(params string[] tags) { return ResourceFilterRules.CreateFromTags(tags); }

        /// <summary>
        /// Three bundles and seven resources: props holds Oak (tree, big), Pine (tree) and Rock
        /// (stone); art holds Bark (Texture2D), Wood and Sky (Materials); sounds holds Click
        /// (AudioClip). The counts asserted below come from this.
        /// </summary>
        private static readonly ResourceDatabaseInfo Props = Game.Db("props|Props/Oak|GameObject|tree,big", "props|Props/Pine|GameObject|tree",
            "props|Props/Rock|GameObject|stone", "art|Art/Bark|Texture2D|bark", "art|Art/Wood|Material|wood", "art|Art/Sky|Material|sky",
            "sounds|Sounds/Click|AudioClip|click");

        private void WithProps(Game game)
        {
            // The bundle files list exactly the lower-case asset file names of Props, so every
            // resource can be loaded from its local bundle.
            game.Bundles("props:oak,pine,rock", "art:bark,wood,sky", "sounds:click");
            game.Start(Props);
        }

        [Fact]
        public void TheBundledDatabaseIsExtractedUnlessTheDownloadedCopyIsNewerThanTheBuild()
        {
            using (Game game = new Game())
            {
                // After a first start, the bundled database has been copied to
                // DownloadedDatabasePath, which is why the file exists.
                game.Start(Game.Db("props|Props/Oak|GameObject"));
                Assert.Equal(1, ResourceDatabase.ResourceCount);
                Assert.True(File.Exists(ResourceDatabase.DownloadedDatabasePath));

                // A newer build's database replaces an older download; an older one does not replace a newer download.
                File.SetLastWriteTimeUtc(ResourceDatabase.DownloadedDatabasePath, DateTime.UtcNow.AddDays(1));
                // The downloaded copy now looks a day newer than the build, so the seven-resource
                // database written here is not extracted and the count stays at 1.
                game.Start(Props);
                Assert.Equal(1, ResourceDatabase.ResourceCount);
                Assert.Contains("The downloaded resource database is newer than the bundled database.", game.Host.Log);
                // Dated 2000, the download is older than the bundled file left by the previous
                // Start(Props), so a start without writing a new database extracts Props: 7
                // resources in 3 bundles.
                File.SetLastWriteTimeUtc(ResourceDatabase.DownloadedDatabasePath, new DateTime(2000, 1, 1));
                game.Start();
                Assert.Equal(7, ResourceDatabase.ResourceCount);
                Assert.Equal(3, ResourceDatabase.BundleCount);

                // With neither copy present, the start leaves an empty database and ends the log
                // with a warning rather than throwing.
                File.Delete(ResourceDatabase.BundledDatabasePath);
                File.Delete(ResourceDatabase.DownloadedDatabasePath);
                game.Start();
                Assert.Equal(0, ResourceDatabase.ResourceCount);
                Assert.StartsWith("Warning: Failed to load the resource database.", game.Host.Log.Last());
            }
        }

        [Fact]
        public void OnAndroidTheDatabaseAndTheLocalBundlesAreReadFromTheApplicationPackage()
        {
            using (Game game = new Game())
            {
                // The package is a zip whose "assets/" entries stand in for streaming assets,
                // holding the database and the props bundle.
                string apk = Path.Combine(game.Root, "game.apk");
                string db = Path.Combine(game.Root, "db");
                Game.WriteDb(db, Props);
                game.Bundles("props:oak,pine,rock");
                using (var zip = System.IO.Compression.ZipFile.Open(apk, System.IO.Compression.ZipArchiveMode.Create))
                {
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, db, "assets/resourcedb.data");
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, Path.Combine(game.Streaming, "LocalBundles", "props"), "assets/LocalBundles/props");
                }
                EngineHost.Platform = RuntimePlatform.Android;
                EngineHost.StreamingAssetsPath = "jar:" + new Uri(apk).AbsoluteUri + "!/assets";
                game.Start();
                Assert.Equal(7, ResourceDatabase.ResourceCount);

                // Only Oak carries "big". After four frames its clone, named by Unity's
                // Instantiate as "oak(Clone)", is spawned from the packaged bundle.
                ResourcePrefab oak = Game.Scene<ResourcePrefab>(new GameObject("oak"), Tags("big"));
                Host.Frames(4);
                Assert.Equal("oak(Clone)", oak.SpawnedObject.name);
            }
        }

        [Fact]
        public void ResourcesAreFoundByPathNameFileNameTagTypeAndRules()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                // Path lookup ignores case: "props/OAK" finds "Props/Oak".
                Assert.Equal("Props/Oak", ResourceDatabase.FindResource("props/OAK").Path);
                // The name is the path's last segment, matched here in lower case.
                Assert.Equal("Props/Pine", ResourceDatabase.FindResourceWithName("pine").Path);
                Assert.Equal("Props/Rock", ResourceDatabase.FindResourceWithFileName("rock.asset").Path);
                Assert.Null(ResourceDatabase.FindResource("Props/Birch"));
                // Tag lookup ignores case and returns resources in database order.
                Assert.Equal(new[] { "Props/Oak", "Props/Pine" }, ResourceDatabase.GetTaggedResources("TREE").Select(r => r.Path));
                // The type filter includes subclasses: Texture matches the Texture2D resource.
                // Empty rules match everything.
                Assert.Equal(new[] { "Art/Bark" }, ResourceDatabase.GetResources(typeof(Texture), new ResourceFilterRules()).Select(r => r.Path));
                // Every tag in the rules must be present, so only Oak has both "tree" and "big".
                Assert.Equal(new[] { "Props/Oak" }, ResourceDatabase.GetResources(typeof(GameObject), Tags("tree", "big")).Select(r => r.Path));

                // Only preloaded: the resources a preloader keeps loaded.
                Assert.Empty(ResourceDatabase.GetResources(typeof(GameObject), Tags("tree"), true));
                // Preloading "big" GameObjects makes Oak count as preloaded. Pine matches "tree"
                // but is not kept loaded, so it is left out.
                ResourcePreloader.Preload("preload", Tags("big"), null, typeof(GameObject));
                Assert.Equal(new[] { "Props/Oak" }, ResourceDatabase.GetResources(typeof(GameObject), Tags("tree"), true).Select(r => r.Path));
            }
        }

        [Fact]
        public void RandomPicksFavourTheLeastUsedAndNotTheLastSelected()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                // Three resources that weigh the same (unpicked for long): the second of two picks is either of the two left, as often.
                UnityEngine.Random.InitState(3);
                // Forty seconds a frame makes the time since each resource's last pick large for
                // all three, which is what gives them equal weight.
                EngineHost.DeltaTime = 40f;
                // Oak, Pine and Rock in database order.
                Resource[] props = ResourceDatabase.GetResources(typeof(GameObject), new ResourceFilterRules());
                int lastLeft = 0;
                for (int i = 0; i < 600; i++)
                {
                    Host.Frames(1);
                    Resource[] pick = ResourceDatabase.GetRandomResources(typeof(GameObject), new ResourceFilterRules(), 2, false);
                    // props.Last excluding the first pick is the later of the two remaining
                    // resources. A first pick of Oak gives Rock, Pine gives Rock, and Rock gives
                    // Pine. Counting how often the second pick equals it measures whether both
                    // remaining resources are equally likely.
                    if (pick[1] == props.Last(r => r != pick[0])) lastLeft++;
                }
                // Equal odds give about 300 of 600, with a standard deviation of sqrt(600·0.5·0.5)
                // ≈ 12.2. The range 255–345 allows ±45, about 3.7 deviations.
                Assert.InRange(lastLeft, 255, 345);
                // Restores the default frame time that the later tests' frame counts assume.
                EngineHost.DeltaTime = 1f / 60f;

                ResourcePreloader.Preload("preload", Tags("big"), null, typeof(GameObject));
                // With Oak held by the preloader, Pine is expected on each of ten draws among the
                // tree resources.
                for (int i = 0; i < 10; i++) Assert.Equal("Props/Pine", ResourceDatabase.GetRandomResource(typeof(GameObject), Tags("tree")).Path);

                // Asking for three without repeats from two matches yields two distinct resources.
                // With repeats allowed, the length is three but still only two are distinct.
                Resource[] two = ResourceDatabase.GetRandomResources(typeof(GameObject), Tags("tree"), 3, false);
                Assert.Equal(2, two.Distinct().Count());
                Resource[] three = ResourceDatabase.GetRandomResources(typeof(GameObject), Tags("tree"), 3, true);
                Assert.Equal(3, three.Length);
                Assert.Equal(2, three.Distinct().Count());

                // Just selected, a resource weighs nothing against one never selected.
                Host.Frames(1);
                // One frame after the earlier draws, a Material pick. Passing it as the last
                // selection makes the next pick the other material.
                Resource last = ResourceDatabase.GetRandomResource(typeof(Material), new ResourceFilterRules());
                Assert.NotSame(last, ResourceDatabase.GetRandomResource(typeof(Material), new ResourceFilterRules(), false, last));
            }
        }

        [Fact]
        public void TheDatabaseIsReplacedSavedReloadedAndDownloadedFromTheCloud()
        {
            using (Game game = new Game())
            {
                game.Start(Props);
                ResourceDatabase.ReplaceDatabase(Game.Db("props|Props/Oak|GameObject|tree"));
                // ReplaceDatabase swaps the in-memory database and also writes the downloaded
                // copy, which is read back below.
                Assert.Equal(1, ResourceDatabase.ResourceCount);
                // The saved copy is compressed JSON without indentation, so the path appears as
                // "Path":"Props/Oak" with no spaces.
                using (Stream file = File.OpenRead(ResourceDatabase.DownloadedDatabasePath))
                using (Stream json = Compression.CreateDecompressionStream(file))
                    Assert.Contains("\"Path\":\"Props/Oak\"", new StreamReader(json).ReadToEnd());
                // Reloading reads the saved copy, so the tags written by ReplaceDatabase come
                // back.
                ResourceDatabase.ReloadDatabase();
                Assert.Equal(new[] { "tree" }, ResourceDatabase.FindResource("Props/Oak").Tags);

                // The cloud is a web service on this machine, its endpoint the setting saved in the Resources.
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                // Listening on port 0 lets the system pick a free port. The listener is stopped so
                // HttpListener can take that port for the cloud endpoint.
                probe.Start();
                string endpoint = "http://localhost:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                using (System.Net.HttpListener cloud = new System.Net.HttpListener())
                {
                    cloud.Prefixes.Add(endpoint);
                    cloud.Start();
                    Directory.CreateDirectory(EngineHost.ResourcesFolder);
                    // The cloud configuration was reset to null in the Game constructor. The test
                    // expects the download to use the endpoint saved in this file under the
                    // Resources folder.
                    File.WriteAllText(Path.Combine(EngineHost.ResourcesFolder, "ResourceCloudConfiguration.json"),
                        Json.Serialize(new CloudConfiguration("Local", CloudType.LocalCloud, endpoint), true));
                    ResourceDatabase.DownloadDatabaseFromCloud();
                    // The download runs in the background, so the flag is already set when the
                    // call returns.
                    Assert.True(ResourceDatabase.IsDownloadingDatabase);
                    // GetContext blocks until the request arrives. Its path is the platform folder
                    // followed by the database file name.
                    System.Net.HttpListenerContext request = cloud.GetContext();
                    Assert.Equal("/Standalone/resourcedb.data", request.Request.Url.AbsolutePath);
                    string db = Path.Combine(game.Root, "cloud.data");
                    // The response body is the compressed Props database, in the same form the
                    // bundled copy uses.
                    Game.WriteDb(db, Props);
                    request.Response.OutputStream.Write(File.ReadAllBytes(db));
                    request.Response.Close();
                    // Closing the response lets the background download finish, and frames are run
                    // until the manager applies it.
                    Game.Until(() => !ResourceDatabase.IsDownloadingDatabase);
                }
                Assert.False(ResourceDatabase.IsDownloadingDatabase);
                Assert.Equal(7, ResourceDatabase.ResourceCount);

                // An endpoint folder that is missing gives a warning and leaves the database as it is.
                ResourceCloud.UpdateCloudConfiguration(new CloudConfiguration("Local", CloudType.LocalCloud, Path.Combine(game.Root, "nowhere")));
                ResourceDatabase.DownloadDatabaseFromCloud();
                Game.Until(() => !ResourceDatabase.IsDownloadingDatabase);
                Assert.StartsWith("Warning: Unable to download the resource database from", game.Host.Log.Last());
                Assert.Equal(7, ResourceDatabase.ResourceCount);

                // Bundles are found by their ids in lower case, among the local ones or in the cloud, on a Turkish device too.
                Directory.CreateDirectory(Path.Combine(game.Root, "cloud", "Standalone"));
                // The cloud folder holds a bundle file "icons" under the platform folder, while
                // "items" is written among the local bundles.
                File.WriteAllLines(Path.Combine(game.Root, "cloud", "Standalone", "icons"), new[] { "assets/oak.asset" });
                ResourceCloud.UpdateCloudConfiguration(new CloudConfiguration("Local", CloudType.LocalCloud, Path.Combine(game.Root, "cloud")));
                game.Bundles("items:pine");
                // Bundle ids are written with capitals here, and Db lower-cases only file names,
                // so the ids must be lower-cased to match "icons" and "items". This database is
                // built before the culture switch, so its file names are unaffected by it.
                ResourceDatabase.ReplaceDatabase(Game.Db("Icons|Props/Oak|GameObject|tree", "Items|Props/Pine|GameObject|pine"));
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                // Under tr-TR, culture-sensitive lower-casing turns "I" into a dotless ı, which
                // would keep "Icons" and "Items" from matching their files. Both spawns succeeding
                // shows the matching does not depend on the culture.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
                try
                {
                    ResourcePrefab oak = Game.Scene<ResourcePrefab>(new GameObject("oak"), Tags("tree"));
                    ResourcePrefab pine = Game.Scene<ResourcePrefab>(new GameObject("pine"), Tags("pine"));
                    Game.Until(() => oak.IsDone && pine.IsDone);
                    Assert.NotNull(oak.SpawnedObject);
                    Assert.NotNull(pine.SpawnedObject);
                }
                finally
                {
                    // Restored in finally, so a failed assert cannot leave tr-TR in effect for
                    // later lower-casing and number formatting.
                    System.Globalization.CultureInfo.CurrentCulture = culture;
                }

                // An empty database replaces the current one and removes the downloaded copy
                // instead of saving an empty one.
                ResourceDatabase.ReplaceDatabase(new ResourceDatabaseInfo());
                Assert.False(File.Exists(ResourceDatabase.DownloadedDatabasePath));
                Assert.Equal(0, ResourceDatabase.ResourceCount);
            }
        }

        private sealed class FolderSource : IExternalBundleSource
        {
            public string Folder;
            /// <summary>
            /// A missing folder gives a missing file, which exercises the fall-through to the next
            /// registered source.
            /// </summary>
            public string GetBundleAddress(string bundleID) { return Path.Combine(Folder, bundleID); }
        }

        [Fact]
        public void BundlesLoadTheirLocalDependenciesFirstAndFallBackToExternalSources()
        {
            using (Game game = new Game())
            {
                game.Bundles("props:oak,pine,rock", "shared:bark", "art:wood");
                // This file tells the manager that the props bundle depends on shared, which is
                // loaded along with it.
                File.WriteAllText(Path.Combine(game.Streaming, "LocalBundles", "localdependencies"), "props: shared\n");
                string external = Path.Combine(game.Root, "external");
                Directory.CreateDirectory(external);
                // art is moved out of LocalBundles, so at first no source can provide Bark, Wood
                // or Sky.
                File.Move(Path.Combine(game.Streaming, "LocalBundles", "art"), Path.Combine(external, "art"));
                game.Start(Props);

                ResourcePrefab oak = Game.Scene<ResourcePrefab>(new GameObject("oak"), Tags("big"));
                Host.Frames(6);
                Assert.NotNull(oak.SpawnedObject);
                // Spawning Oak also loaded the shared dependency.
                Assert.True(ResourceDatabase.FindBundle("shared").IsLoaded);

                // Bark's bundle, art, is neither local nor available from a registered source yet,
                // so the load fails and logs.
                ResourceMaterialTexture missing = Game.Scene<ResourceMaterialTexture>(new GameObject("missing"), Tags("bark"), ("material", new Material((Shader)null)));
                Host.Frames(4);
                Assert.Contains(game.Host.Log, l => l.Contains("Unable to load the bundle art: it is neither among the local bundles nor at an external source."));

                // A source whose file is missing is warned of and the next one is asked.
                FolderSource nowhere = new FolderSource { Folder = Path.Combine(game.Root, "nowhere") };
                // Sources are registered in this order, and the warning checked below shows the
                // missing folder is tried before the one that holds art.
                FolderSource source = new FolderSource { Folder = external };
                ResourceDatabase.RegisterExternalSource(nowhere);
                ResourceDatabase.RegisterExternalSource(source);
                try
                {
                    ResourceMaterial wood = Game.Scene<ResourceMaterial>(new GameObject("wood"), Tags("wood"));
                    Game.Until(() => wood.IsDone);
                    Assert.Equal("wood", wood.GetComponent<Renderer>().sharedMaterial.name);
                    Assert.Contains(game.Host.Log, l => l.StartsWith("Warning: Unable to download the bundle art from " + nowhere.GetBundleAddress("art")));
                }
                finally
                {
                    // Unregistered in finally, so these sources cannot serve bundles to later
                    // tests.
                    ResourceDatabase.UnregisterExternalSource(nowhere);
                    ResourceDatabase.UnregisterExternalSource(source);
                }

                // Released, the bundle and then its dependency are unloaded.
                oak.Release();
                // Releasing the only user of props unloads it, and then the shared dependency is
                // unloaded too.
                Assert.False(ResourceDatabase.FindBundle("props").IsLoaded);
                Assert.False(ResourceDatabase.FindBundle("shared").IsLoaded);
            }
        }

        [Fact]
        public void GlobalParametersAreSetListedExpandedAndFilledIntoPathsBundlesAndTags()
        {
            using (Game game = new Game())
            {
                // Values hold ';'-separated lists, and "{Name}" refers to another parameter. Names
                // ignore case, as the later lookups in lower case show.
                GlobalParameters.SetValue("Seasons", "spring;{Cold}");
                GlobalParameters.SetValue("cold", "winter;autumn");
                GlobalParameters.SetValue("Now", "{cold}");
                Assert.Equal(new[] { "spring", "{Cold}" }, GlobalParameters.GetValues("seasons"));
                // GetValues returns the raw list. GetExpandedValues replaces {Cold} with cold's
                // values, which gives spring, winter, autumn.
                Assert.Equal(new[] { "spring", "winter", "autumn" }, GlobalParameters.GetExpandedValues("Seasons"));
                Assert.Equal("winter;autumn", GlobalParameters.GetExpanded("now"));
                Assert.Null(GlobalParameters.Get("missing"));

                // A scene component sets one on Awake and removes it when destroyed.
                GameObject holder = new GameObject("param");
                // Properties are set while the object is inactive, so the value is in place when
                // activation runs Awake.
                holder.SetActive(false);
                ResourceSetGlobalParameterValue setter = holder.AddComponent<ResourceSetGlobalParameterValue>();
                setter.ParameterName = "Lang";
                setter.ParameterValue = "en";
                holder.SetActive(true);
                Assert.Equal("en", GlobalParameters.Get("lang"));

                game.Bundles("voice_en:hello");
                // The template fills {Lang}: the bundle id becomes voice_en, the path
                // Voice/en/Hello and the tag en. {Missing} has no parameter and is kept as
                // written.
                game.Start(Game.Db("voice_{Lang}|Voice/{Lang}/Hello|AudioClip|{Lang},{Missing}"));
                Resource hello = ResourceDatabase.FindResource("voice/en/hello");
                Assert.Equal(new[] { "en", "{Missing}" }, hello.Tags);
                Assert.Equal("voice_en", hello.Bundle.AssetBundleID);
                GameObject player = new GameObject("player", typeof(AudioSource));
                Game.Scene<ResourceSound>(player, Tags("en"));
                Host.Frames(5);
                // The clip was loaded from voice_en and assigned to the AudioSource.
                Assert.Equal("hello", player.GetComponent<AudioSource>().clip.name);

                UnityEngine.Object.Destroy(holder);
                // Unity destroys objects at the end of a frame, so one frame is needed before the
                // parameter is gone.
                Host.Frames(1);
                Assert.False(GlobalParameters.ContainsKey("Lang"));
                // With Lang removed, the path comes back as its template, which shows parameters
                // are filled in when read rather than stored.
                Assert.Equal("Voice/{Lang}/Hello", hello.Path);
            }
        }

        [Fact]
        public void FilterRulesMatchAllTheirTagsCompareByValueAndRoundTripAsJsonInScripts()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                Resource oak = ResourceDatabase.FindResource("Props/Oak");
                // Tag matching ignores case and needs every rule tag. Rules with no tags match any
                // resource.
                Assert.True(Tags("TREE", "big").IsMatch(oak));
                Assert.False(Tags("tree", "stone").IsMatch(oak));
                Assert.True(new ResourceFilterRules().IsMatch(oak));
                GlobalParameters.SetValue("Kind", "stone;big");
                // {Kind} expands to stone and big. Oak has big, so one expanded value is enough.
                // An undefined parameter expands to nothing that Oak has.
                Assert.True(Tags("{Kind}").IsMatch(oak));
                Assert.False(Tags("{Other}").IsMatch(oak));

                // Equality ignores case but not order, and the hash code follows the same
                // case-insensitive comparison.
                Assert.Equal(Tags("a", "b"), Tags("A", "b"));
                Assert.NotEqual(Tags("a", "b"), Tags("b", "a"));
                Assert.Equal(Tags("a", "b").GetHashCode(), Tags("A", "B").GetHashCode());

                // The script codec that 011 registers reads and writes rules as JSON.
                string json = Json.Serialize(Tags("tree", "{Kind}"), true);
                // Each rule is written as an object with a "tag" key, and parameter references are
                // kept unexpanded.
                Assert.Equal("{\"rules\":[{\"tag\":\"tree\"},{\"tag\":\"{Kind}\"}]}", json);
                // A script library declares a public variable of the rules type with the JSON as
                // its initial value. Running it reads the rules back through the registered codec.
                ScriptComponent holder = Host.Run(Host.Asset("<library>\n<variable name=\"rules\" type=ResourceManager.Rules.ResourceFilterRules public=1>"
                    + json + "</variable>\n</library>\n<stage index=0 name=\"Main\">\n</stage>"));
                ResourceFilterRules read = holder.Script.FindVariable<ResourceFilterRules>("rules").Value;
                Assert.Equal(Tags("tree", "{Kind}"), read);
                // Serializing the value read back gives the same JSON, so the codec round-trips.
                Assert.Equal(json, ScriptUtility.SerializeValue(read));
            }
        }

        [Fact]
        public void APrefabIsSpawnedReferencedRespawnedAndReleased()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                ResourcePrefab prefab = Game.Scene<ResourcePrefab>(new GameObject("tree"), Tags("tree"));
                // Loading takes frames, so right after activation nothing is spawned yet.
                Assert.False(prefab.IsDone);
                Host.Frames(5);
                Assert.True(prefab.IsDone);
                GameObject first = prefab.SpawnedObject;
                Assert.Same(prefab.transform, first.transform.parent);
                // The spawned clone's name without "(Clone)", lower-cased, is the resource name,
                // which identifies which tree was picked.
                Resource used = ResourceDatabase.FindResourceWithName(first.name.Replace("(Clone)", "").ToLower());
                Assert.Equal(1, used.ReferenceCount);
                Assert.True(used.IsLoaded);

                // Respawn lets go of the first spawn and its reference before it picks again.
                prefab.Respawn();
                // Respawning destroys the first spawn, so Unity's overloaded == reports it as
                // null. The total reference count over both trees stays at 1, which shows the old
                // reference was released.
                Host.Frames(5);
                Assert.True(first == null);
                Assert.NotNull(prefab.SpawnedObject);
                Assert.Equal(1, ResourceDatabase.GetTaggedResources("tree").Sum(r => r.ReferenceCount));

                prefab.Release();
                // Release drops the reference and the child at once, and with no users left the
                // props bundle unloads.
                Host.Frames(1);
                Assert.False(prefab.HasReferencedResources);
                Assert.Equal(0, prefab.transform.childCount);
                Assert.False(ResourceDatabase.FindBundle("props").IsLoaded);
            }
        }

        [Fact]
        public void SpawnPrefabWithBoundsFitsThePrefabIntoTheBounds()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                // With Oak preloaded, the spawns below happen in the same call, as the asserts
                // made right after them show.
                ResourcePreloader.Preload("preload", Tags("big"), null, typeof(GameObject));
                Host.Frames(4);
                GameObject asset = ResourceDatabase.FindResource("Props/Oak").Bundle.AssetBundle.LoadAsset<GameObject>("oak");
                // The loaded asset gets a renderer 2 wide, 4 high and 1 deep, centred 2 above its
                // pivot, so its bottom sits at the pivot.
                asset.AddComponent<Renderer>().localBounds = new Bounds(new Vector3(0, 2, 0), new Vector3(2, 4, 1));

                GameObject parent = new GameObject("spot");
                parent.transform.position = new Vector3(10, 0, 0);
                bool finished = false;
                ResourcePrefab prefab = ResourcePrefab.SpawnPrefab("plain", Tags("big"), parent.transform, true);
                // A plain spawn keeps the prefab at its own scale.
                Assert.Equal(Vector3.one, prefab.SpawnedObject.transform.localScale);
                prefab = ResourcePrefab.SpawnPrefabWithBounds("fitted", Tags("big"), parent.transform, 2f, ResourcePrefabSpawnBounds.Positioning.Bottom, true);
                prefab.GetComponent<ResourcePrefabSpawnBounds>().OnFinishedSpawning += () => finished = true;
                // Fitting into a size of 2 scales the largest side, 4, by 2/4 = 0.5, which makes
                // the bounds 1×2×0.5.
                Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), prefab.SpawnedObject.transform.localScale);
                Bounds fitted = prefab.SpawnedObject.GetComponent<Renderer>().bounds;
                // Bottom positioning puts the fitted bounds' bottom at the bottom of a size-2 box
                // centred on the parent at (10,0,0), that is y = -1, with x and z centred.
                Assert.Equal(new Vector3(10, -1, 0), new Vector3(fitted.center.x, fitted.min.y, fitted.center.z));

                prefab.Respawn();
                // Respawn raises OnFinishedSpawning before it returns.
                Assert.True(finished);
            }
        }

        [Fact]
        public void APrefabGroupSpawnsOnePerChildMixedOrTheSameAndReportsFailuresPerChild()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                Func<string, GameObject> spots = name =>
                {
                    GameObject parent = new GameObject(name);
                    // Three children, spot0 to spot2, each get one spawn.
                    for (int i = 0; i < 3; i++) new GameObject("spot" + i).transform.SetParent(parent.transform);
                    return parent;
                };
                GameObject mixed = spots("mixed");
                ResourcePrefabGroup group = ResourcePrefabGroup.SpawnPrefabs(Tags("tree"), true, false, mixed.transform);
                Host.Frames(6);
                // Mixed spawning over two tree resources gives both names among the three spawns.
                // Spawn i is parented to child i.
                Assert.Equal(2, group.SpawnedObjects.Select(o => o.name).Distinct().Count());
                Assert.Same(mixed.transform.GetChild(1), group.SpawnedObjects[1].transform.parent);

                GameObject same = spots("same");
                ResourcePrefabGroup sameGroup = ResourcePrefabGroup.SpawnPrefabs(Tags("tree"), false, false, same.transform);
                Host.Frames(6);
                Assert.Equal(3, sameGroup.SpawnedObjects.Length);
                // Not mixed, all three spawns use one resource.
                Assert.Single(sameGroup.SpawnedObjects.Select(o => o.name).Distinct());

                // A bundle that fails: each failure is reported for the child it was meant for.
                UnityEngine.Object.Destroy(same);
                // The mixed group is released and the props bundle file deleted, so the respawn
                // below must fail when it loads.
                group.Release();
                Host.Frames(1);
                File.Delete(Path.Combine(game.Streaming, "LocalBundles", "props"));
                game.Events.Clear();
                group.Respawn();
                Host.Frames(6);
                // The third word of each failure event is the child it was meant for, and the test
                // expects spot0 and spot1.
                Assert.Equal(new[] { "spot0", "spot1" }, game.Events.Where(e => e.StartsWith("failed")).Select(e => e.Split(' ')[2]).OrderBy(n => n));
            }
        }

        [Fact]
        public void MaterialTextureRawImageAndSkyboxComponentsApplyTheirResource()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                Material target = new Material((Shader)null);
                ResourceMaterial material = Game.Scene<ResourceMaterial>(new GameObject("cube"), Tags("wood"));
                // instantiateMaterial gives this renderer its own copy instead of the shared wood
                // material.
                ResourceMaterial instanced = Game.Scene<ResourceMaterial>(new GameObject("cube2"), Tags("wood"), ("instantiateMaterial", true));
                // Targets a material that no renderer uses, through the named shader texture
                // property.
                ResourceMaterialTexture texture = ResourceMaterialTexture.SetMaterialTexture(target, "_Bark", Tags("bark"));
                ResourceRawImageTexture image = ResourceRawImageTexture.SpawnTexture("image", Tags("bark"), null);
                ResourceSkybox skybox = ResourceSkybox.SpawnSkybox(new GameObject("camera").transform, Tags("sky"));
                Host.Frames(5);

                Assert.Equal("wood", material.GetComponent<Renderer>().sharedMaterial.name);
                Material own = instanced.GetComponent<Renderer>().sharedMaterial;
                Assert.NotSame(material.GetComponent<Renderer>().sharedMaterial, own);
                Assert.Equal("bark", target.GetTexture(Shader.PropertyToID("_Bark")).name);
                Assert.Equal("bark", image.GetComponent<RawImage>().texture.name);
                Assert.Equal("sky", skybox.GetComponent<Skybox>().material.name);

                texture.Release();
                material.Release();
                // Release clears the applied texture and material at once, without waiting for a
                // frame.
                Assert.Null(target.GetTexture(Shader.PropertyToID("_Bark")));
                Assert.Null(material.GetComponent<Renderer>().sharedMaterial);
                UnityEngine.Object.Destroy(instanced.gameObject);
                Host.Frames(1);
                // Destroying the object destroys its copied material one frame later.
                Assert.True(own == null);
            }
        }

        [Fact]
        public void SoundsPlayWhenLoadedAndTheOneShotsCleanUpAfterPlaying()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                ResourceSound twoD = ResourceSound.Play2DSound(new[] { "click" });
                // The one-shot at a point is placed there and fully 3D, while the 2D one has a
                // spatial blend of 0.
                ResourceSound atPoint = ResourceSound.PlaySoundAtPoint(new[] { "click" }, new Vector3(1, 2, 3), 0.5f);
                Assert.Equal(new Vector3(1, 2, 3), atPoint.transform.position);
                Assert.Equal(1f, atPoint.GetComponent<AudioSource>().spatialBlend);
                Assert.Equal(0f, twoD.GetComponent<AudioSource>().spatialBlend);
                Host.Frames(5);
                Assert.True(twoD.GetComponent<AudioSource>().isPlaying);
                Assert.Equal("click", twoD.GetComponent<AudioSource>().clip.name);

                // The clip lasts a second: the one-shots are destroyed when it ends.
                Host.Frames(50);
                // At 1/60 s a frame, 5 + 50 = 55 frames is about 0.92 s, less than the one-second
                // clip. After 20 more (75 frames, 1.25 s) both one-shots are destroyed and the
                // clip has no references.
                Assert.True(twoD != null);
                Host.Frames(20);
                Assert.True(twoD == null);
                Assert.True(atPoint == null);
                Assert.Equal(0, ResourceDatabase.FindResource("Sounds/Click").ReferenceCount);
            }
        }

        [Fact]
        public void APreloaderKeepsItsResourcesLoadedWhileEnabledAndFailuresAreReported()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                // The trailing argument 1 is passed alongside the "tree" rules, and only one of
                // the two tree prefabs ends up preloaded.
                ResourcePreloader preloader = ResourcePreloader.Preload("preload", Tags("tree"), null, typeof(GameObject), 1);
                Host.Frames(4);
                Assert.Single(ResourceDatabase.GetResources(typeof(GameObject), Tags("tree"), true));
                // The last argument true spawns during the call, which the preloaded prefab makes
                // possible.
                ResourcePrefab assumed = ResourcePrefab.SpawnPrefab("assumed", Tags("tree"), null, true);
                Assert.NotNull(assumed.SpawnedObject);

                preloader.enabled = false;
                assumed.Release();
                // The disabled preloader no longer keeps the resource, and releasing the spawn
                // leaves nothing preloaded. Re-enabling restores it within the same call.
                Assert.Empty(ResourceDatabase.GetResources(typeof(GameObject), Tags("tree"), true));
                preloader.enabled = true;
                Assert.Single(ResourceDatabase.GetResources(typeof(GameObject), Tags("tree"), true));

                game.Events.Clear();
                ResourcePrefab none = ResourcePrefab.SpawnPrefab("none", Tags("birch"), null);
                // No resource has "birch", so the component is done at once and reports a failure
                // with no resource, which gives the double space.
                Assert.True(none.IsDone);
                Assert.Equal("failed  none", game.Events[0]);
                Assert.Contains("Warning: Unable to find any prefab resource that matches the filter for: none", game.Host.Log);
                ResourceMaterialTexture noMaterial = new GameObject("nomat").AddComponent<ResourceMaterialTexture>();
                noMaterial.Respawn();
                // A texture component with no material logs an error on Respawn instead of loading
                // anything.
                Assert.Contains("Error: Unable to load texture resource for: nomat\nReason: There is no material available.", game.Host.Log);
            }
        }


        [Fact]
        public void SubscribersHearLoadsProgressAndAllLoadedAndTheSpawnEffectAndScriptEventFollow()
        {
            using (Game game = new Game())
            {
                WithProps(game);
                // A script stage whose progress event feeds a log action, so each progress value
                // also reaches the host log as "progress {0}".
                Host.Run(Host.Asset("<stage index=0 name=\"Main\">\n{\ntype=ResourceManager.ScriptingNodes.OnResourcesLoadingProgressScriptEvent\nid=1\nevent=1\nonEvent=T:2\n}\n"
                    + "{\ntype=CytaZa.PrintLogArgScriptAction\nid=2\nmessage=\"progress {0}\"\narg=1_progress\n}\n</stage>"));
                GameObject root = new GameObject("effect");
                GameObject fx = new GameObject("fx", typeof(ParticleSystem));
                GameObject spot = new GameObject("spot");
                fx.transform.SetParent(root.transform);
                spot.transform.SetParent(root.transform);
                root.SetActive(false);
                ResourceSpawnEffect effect = root.AddComponent<ResourceSpawnEffect>();
                // Fields are set while root is inactive, so the effect starts up with its particle
                // and resource parents in place.
                Host.Set(effect, "resourceParent", spot.transform);
                Host.Set(effect, "particleEffectParent", fx.transform);
                root.SetActive(true);
                Game.Scene<ResourcePrefab>(spot, Tags("big"));
                Game.Scene<ResourcePrefab>(new GameObject("rock"), Tags("stone"));
                Game.Scene<ResourcePrefab>(new GameObject("birch"), Tags("birch"));
                Host.Frames(1);
                // One frame in, the effect has shrunk the resource parent to zero ahead of its
                // spawn animation.
                Assert.Equal(Vector3.zero, spot.transform.localScale);
                Host.Frames(6);

                // OrderBy is stable and moves only "all" last, so the other events keep their
                // order: birch fails first, then Oak and Rock load.
                Assert.Equal(new[] { "failed  birch", "loaded Props/Oak spot", "loaded Props/Rock rock", "all" }, game.Events.Where(e => !e.StartsWith("progress")).OrderBy(e => e == "all"));
                // Three components report in turn: one third, two thirds, then 1. The failure
                // counts toward progress as well.
                Assert.Equal(new[] { "progress 0.33333334", "progress 0.6666667", "progress 1" }, game.Events.Where(e => e.StartsWith("progress")));
                Assert.Equal("all", game.Events.Last());
                Assert.Contains("progress 0.33333334", game.Host.Log);
                Assert.True(effect.CanPlayEffect);

                List<bool> finished = new List<bool>();
                effect.OnFinishedPlayingEffect += spawn => finished.Add(spawn);
                Assert.True(effect.PlaySpawnEffect(true));
                Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
                // While an effect is playing, another request is refused.
                Assert.False(effect.PlaySpawnEffect(false));
                Host.Frames(10);
                // Ten frames into the grow animation, the scale is part way. By 50 frames it is
                // full, and the finished event reports true for the spawn direction.
                Assert.InRange(spot.transform.localScale.x, 0.1f, 0.9f);
                Host.Frames(40);
                Assert.Equal(Vector3.one, spot.transform.localScale);
                Assert.Equal(new[] { true }, finished);
                Assert.True(effect.PlaySpawnEffect(false));
                Host.Frames(40);
                // Playing again in reverse shrinks the parent back to zero and reports false.
                Assert.Equal(Vector3.zero, spot.transform.localScale);
                Assert.Equal(new[] { true, false }, finished);
            }
        }
    }
}
