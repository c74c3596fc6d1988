/*
 * Tests the game's localization code against small language files in a LocalizationData folder
 * beside this source. Each test starts with a Host, which resets EngineHost and gathers log
 * messages. It then points EngineHost.ResourcesFolder at that folder and sets a language before
 * checking look-ups, switches, right-to-left conversion or the localized components. The
 * components only apply their text and sprites once a frame runs. The start-up language is checked
 * instead in a new AssemblyLoadContext, so the game's statics start unset and the first look-up
 * does the loading.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Localization;
using Localization.Behaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Loc = Localization.Localization;

namespace Tests
{
    /// <summary>Localization (005): the start-up language, switching, look-ups, right-to-left text, the localized components and LocalizedText.
    /// The language files are small ones under tests/LocalizationData/Localization, read by Resources.Load as the game reads its own.</summary>
    public class LocalizationTests
    {
        // "مرحبا" as shown right to left: letters in reverse, each in its joined form (ra after meem and alef after beh take their final forms).
        private const string Marhaba = "\uFE8E\uFE92\uFEA3\uFEAE\uFEE3";

        /// <summary>
        /// CallerFilePath fills in this source file's path when the call is compiled, so callers
        /// pass no argument and the data is found beside the test source, not the build output.
        /// </summary>
        private static string DataFolder([CallerFilePath] string file = "")
        {
            // For a file at tests/LocalizationTests.cs this gives tests/LocalizationData.
            return Path.Combine(Path.GetDirectoryName(file), "LocalizationData");
        }

        /// <summary>
        /// Order matters: Host's constructor resets EngineHost, so the folder is set after it and
        /// before SetLanguage, which looks up the language file there.
        /// </summary>
        private static Host Start(string language)
        {
            Host host = new Host();
            EngineHost.ResourcesFolder = DataFolder();
            // The result of SetLanguage is ignored; a missing file shows up only later, as
            // look-ups coming back as the id in braces.
            LanguageLoader.SetLanguage(language);
            return host;
        }

        /// <summary>A GameObject as a scene holds it: its components added and their saved fields set before it wakes.</summary>
        private static GameObject Scene(Action<GameObject> build)
        {
            GameObject go = new GameObject("localized");
            // While inactive, components added by build do not wake, so the fields build sets are
            // in place before Awake, as Host.Add does for one component.
            go.SetActive(false);
            build(go);
            go.SetActive(true);
            return go;
        }

        private static void SetSource(LocalizedTextBehaviour behaviour, string id)
        {
            // The field is private, so reflection plays the part of a saved scene value; if the
            // name ever changes, GetField returns null and this line throws.
            typeof(LocalizedTextBehaviour).GetField("sourceText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(behaviour, id);
        }

        /// <summary>A new run of the program: the game and the stand-in loaded afresh, so that no static is set up yet.</summary>
        private sealed class FreshRun : AssemblyLoadContext
        {
            /// <summary>
            /// The folder of the Game assembly already loaded; Game.dll and UnityEngine.dll are
            /// both loaded from here.
            /// </summary>
            private static readonly string Folder = Path.GetDirectoryName(typeof(LanguageLoader).Assembly.Location);

            /// <summary>
            /// Passing true makes the context collectible, so Unload can release it when the
            /// look-up is done.
            /// </summary>
            public FreshRun() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                // Only Game and UnityEngine get new copies; returning null leaves every other
                // assembly to the default context, so string and Type stay shared and the results
                // can be cast here.
                return name.Name == "Game" || name.Name == "UnityEngine" ? LoadFromAssemblyPath(Path.Combine(Folder, name.Name + ".dll")) : null;
            }

            public Type Type(string assembly, string type)
            {
                // Passing true makes GetType throw when the type is absent instead of returning
                // null.
                return LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);
            }
        }

        /// <summary>Starts a fresh run with a saved language (or none) and a system language, and looks "hello" up: the first use.</summary>
        private static string FirstLookUp(string saved, SystemLanguage system)
        {
            // A new context for each call, so each case starts with no language loaded and no
            // saved choice from earlier cases.
            FreshRun run = new FreshRun();
            try
            {
                // Types must come from this context: typeof would name the default copies, and
                // setting their statics would not reach the new copy of Game.
                Type engineHost = run.Type("UnityEngine", "UnityEngine.EngineHost");
                engineHost.GetField("ResourcesFolder").SetValue(null, DataFolder());
                // Enum.ToObject converts by number, which matches because the same enum is loaded
                // again from the same file.
                engineHost.GetField("SystemLanguage").SetValue(null, Enum.ToObject(run.Type("UnityEngine", "UnityEngine.SystemLanguage"), (int)system));
                // SetLang is the key the switch test reads back after a switch; leaving it unset
                // lets the system language decide.
                if (saved != null) run.Type("UnityEngine", "UnityEngine.PlayerPrefs").GetMethod("SetString").Invoke(null, new object[] { "SetLang", saved });
                Type localization = run.Type("Game", "Localization.Localization");
                // LT is given its exact parameter list because it has more than one overload, and
                // GetMethod by name alone would be ambiguous.
                string text = (string)localization.GetMethod("LT", new[] { typeof(string) }).Invoke(null, new object[] { "hello" });
                // The code is read after LT because that look-up is the first use and loads the
                // language; the result is, for example, "fr: Bonjour".
                return localization.GetProperty("CurrentLanguageCode").GetValue(null) + ": " + text;
            }
            finally
            {
                // Unload runs in finally so the context is released even when a reflected call
                // throws.
                run.Unload();
            }
        }

        [Fact]
        public void StartUpLanguageIsTheSavedOneElseTheSystemsElseEnglishLoadedOnFirstUse()
        {
            // The saved "FR" wins over an English system and comes back as the code "fr".
            Assert.Equal("fr: Bonjour", FirstLookUp("FR", SystemLanguage.English));
            Assert.Equal("fr: Bonjour", FirstLookUp(null, SystemLanguage.French));
            // Arabic has no system language code: the default
            Assert.Equal("en: Hello", FirstLookUp(null, SystemLanguage.Arabic));
        }

        [Fact]
        public void SwitchingLanguageLoadsTheFileSavesTheChoiceAndTellsListeners()
        {
            using (Host host = Start("en"))
            {
                int loaded = 0;
                LocalizationCallback counter = () => loaded++;
                LocalizationCallback failing = () => { throw new InvalidOperationException("listener failed"); };
                Loc.LanguageLoaded += counter;
                // The failing listener throws on every switch; the log check shows its exception
                // is caught and logged instead of escaping SetLanguage.
                Loc.LanguageLoaded += failing;
                try
                {
                    // Compared with a strict greater-than, so the clock must move between this
                    // read and the switch.
                    DateTime before = Loc.LastLocalizationChange;
                    Assert.True(LanguageLoader.SetLanguage("FR"));
                    Assert.Equal("fr", Loc.CurrentLanguageCode);
                    Assert.Equal("fr", LanguageLoader.CurrentLanguage);
                    Assert.Equal("fr", PlayerPrefs.GetString("SetLang"));
                    Assert.Equal("Bonjour", Loc.LT("hello"));
                    Assert.True(Loc.LastLocalizationChange > before);
                    // a failing listener is logged and stops neither the others nor the switch
                    Assert.Equal(1, loaded);
                    Assert.Contains("Exception: InvalidOperationException: listener failed", host.Log);

                    // no such file: no database, a warning; the saved choice stays the last one loaded
                    Assert.False(LanguageLoader.SetLanguage("de"));
                    // A failed load clears the current code instead of keeping French, and every
                    // look-up then gives the id in braces.
                    Assert.Null(Loc.CurrentLanguageCode);
                    Assert.Equal("{hello}", Loc.LT("hello"));
                    // The count reaching 2 shows listeners are told even when no file was found.
                    Assert.Equal(2, loaded);
                    Assert.Equal("fr", PlayerPrefs.GetString("SetLang"));
                    Assert.Contains("Warning: Unable to set localization to language code [de]: localization file not found!", host.Log);

                    // none given: the default
                    Assert.True(LanguageLoader.SetLanguage(""));
                    // An empty code loads the default, English.
                    Assert.Equal("Hello", Loc.LT("hello"));
                }
                finally
                {
                    // LanguageLoaded is static, so handlers left on it would keep firing in later
                    // tests.
                    Loc.LanguageLoaded -= counter;
                    Loc.LanguageLoaded -= failing;
                }
            }
        }

        [Fact]
        public void LookUpsGiveTheTextEscapesArgumentsOrTheIdInBracesAndTheLanguagesFlags()
        {
            using (Start("en"))
            {
                Assert.Equal("Hello", Loc.LT("hello"));
                // Without the second argument, escape sequences in the file stay as a backslash
                // and a letter; with true they become a real newline and tab.
                Assert.Equal("First\\nSecond\\tTabbed", Loc.LT("lines"));
                Assert.Equal("First\nSecond\tTabbed", Loc.LT("lines", true));
                Assert.Equal("Hello, Ann!", Loc.LT("greeting", false, "Ann"));
                Assert.Equal("1 of 2", Loc.LT("count", true, 1, 2));
                Assert.Equal("{nothing}", Loc.LT("nothing"));
                // A missing id gives its braced form even when arguments are given.
                Assert.Equal("{nothing}", Loc.LT("nothing", false, 1));
                Assert.Equal("{empty}", Loc.LT("empty"));
                Assert.Equal("en", Loc.CurrentLanguageCode);
                Assert.Equal("English", Loc.CurrentLanguageName);
                Assert.False(Loc.IsRTL());
                Assert.False(Loc.IsArabicNumbers());

                // The right-to-left and Arabic-number flags come from the language file's header,
                // so they change with the language.
                LanguageLoader.SetLanguage("ar");
                Assert.Equal("ar", Loc.CurrentLanguageCode);
                Assert.Equal("العربية", Loc.CurrentLanguageName);
                Assert.True(Loc.IsRTL());
                Assert.True(Loc.IsArabicNumbers());
            }
        }

        [Fact]
        public void LanguageFileHeaderAndEntriesAreReadLineByLine()
        {
            // localization-fr.txt has CRLF line ends, "False" flags, a second "hello" and a line with no '|'
            using (Host host = Start("fr"))
            {
                // The file has CRLF line ends, so an exact name match shows the carriage return is
                // not kept.
                Assert.Equal("Français", Loc.CurrentLanguageName);
                Assert.False(Loc.IsRTL());
                Assert.Equal("Bonjour", Loc.LT("hello"));
                // The first "hello" is kept and the later one is ignored with a warning.
                Assert.Contains("Warning: [fr]: Duplicate localization entry: 'hello' ... Ignoring.", host.Log);
                Assert.Equal("Bonjour, Ann !", Loc.LT("greeting", false, "Ann"));
                // A line without '|' adds no entry, so its text is not an id.
                Assert.Equal("{not a line}", Loc.LT("not a line"));
                // the header is an entry too: the language's code gives its name
                Assert.Equal("Français", Loc.LT("fr"));
            }
        }

        [Fact]
        public void RightToLeftTextIsReorderedShapedGivenArabicDigitsAndWrappedToItsWidth()
        {
            using (Start("ar"))
            {
                Text text = null;
                LocalizedUIText localized = null;
                Scene(go =>
                {
                    text = go.AddComponent<Text>();
                    text.font = new Font("Arial");
                    // The width set below is ten characters at this size, which forces the wrap
                    // checked below.
                    text.fontSize = 20; // 10 units a character: 10 characters a line
                    text.rectTransform.sizeDelta = new Vector2(100f, 60f);
                    localized = go.AddComponent<LocalizedUIText>();
                    SetSource(localized, "mixed");
                });
                // One frame lets the localized component look its id up and write the converted
                // text into the Text.
                Host.Frames(1);

                // "مرحبا <b>Bob</b> 123": the Arabic run read first from the right, the tag kept around its run, the digits Arabic on the next line
                Assert.Equal("<b>Bob</b> " + Marhaba + "\n\u0661\u0662\u0663", text.text);
                Assert.True(localized.RTL);
                Assert.True(localized.ArabicNumbers);

                // "في المستشفى الكبير": broken between words only
                localized.SourceText = "words";
                // Split on newlines gives three lines, each within the ten-character width, broken
                // only at spaces.
                Assert.Equal(new[] { " \uFEF2\uFED3", " \uFEF0\uFED4\uFEB8\uFE98\uFEB4\uFEE4\uFEDF\uFE8D", "\uFEAE\uFEF4\uFE92\uFEDC\uFEDF\uFE8D" }, text.text.Split('\n'));
            }
        }

        [Fact]
        public void ReorderingFlipsArabicRunsLineByLineKeepingTagsAndLatinRuns()
        {
            // ConvertToRTL is static and needs no language loaded; each line is handled on its
            // own, and a line without Arabic comes through as it was.
            Assert.Equal(" world<color=red>\u0645\u0627\u0644\u0633</color>\nline two", Loc.ConvertToRTL("<color=red>سلام</color> world\nline two"));
            Assert.Equal("!<i>\u0645\u0644\u0627\u0639</i>Hello ", Loc.ConvertToRTL("Hello <i>عالم</i>!"));
            Assert.Equal("abc def", Loc.ConvertToRTL("abc def"));
            // A '<' that opens no tag is kept as plain text.
            Assert.Equal(" 5< \u0645\u0627\u0644\u0633", Loc.ConvertToRTL("سلام < 5"));
            // A closing tag with no opening tag stays beside the Arabic run it follows.
            Assert.Equal(" world</b>\u0645\u0627\u0644\u0633", Loc.ConvertToRTL("سلام</b> world"));
            Assert.Equal("\n w<i><b>\u0645\u0627\u0644\u0633</b></i>", Loc.ConvertToRTL("<i><b>\nسلام</b></i> w"));
        }

        [Fact]
        public void ShapingJoinsLettersByTheirNeighboursAndDigitsFollowTheLanguage()
        {
            // With English loaded, ConvertArabic joins letters but leaves digits Latin; after
            // switching to Arabic the same digits become Arabic-Indic.
            using (Start("en"))
            {
                // shown order: bayt "تيب" (final, medial, initial), marhaba (alef and ra join on one side only), a lone letter
                Assert.Equal("\uFE96\uFEF4\uFE91 " + Marhaba + " \u0628 12", Loc.ConvertArabic("تيب ابحرم ب 12"));
                LanguageLoader.SetLanguage("ar");
                Assert.Equal("\u0628 \u0661\u0662", Loc.ConvertArabic("ب 12"));
            }
        }

        [Fact]
        public void LocalizedComponentsShowTheirLanguagesTextAndSpriteAndFollowASwitchOnTheNextFrame()
        {
            using (Start("en"))
            {
                Font font = new Font("Arial");
                Sprite english = new Sprite { name = "en" }, arabic = new Sprite { name = "ar" }, fallback = new Sprite { name = "default" };
                Text uiText = null;
                TextMesh mesh = null;
                SpriteRenderer spriteRenderer = null;
                Image image = null;
                Scene(go =>
                {
                    uiText = go.AddComponent<Text>();
                    uiText.font = font;
                    // MiddleLeft is the starting alignment: the Arabic switch should give
                    // MiddleRight and French should bring MiddleLeft back, keeping the vertical
                    // part.
                    uiText.alignment = TextAnchor.MiddleLeft;
                    uiText.rectTransform.sizeDelta = new Vector2(400f, 50f);
                    SetSource(go.AddComponent<LocalizedUIText>(), "hello");
                });
                Scene(go =>
                {
                    mesh = go.AddComponent<TextMesh>();
                    mesh.font = font;
                    SetSource(go.AddComponent<LocalizedTextMesh>(), "hello");
                });
                // Neither sprite list has a French entry, so after switching to French both
                // components fall back to defaultSprite.
                LocalizedSprite.LocalSprite[] sprites = { new LocalizedSprite.LocalSprite { sprite = english, locale = "en" }, new LocalizedSprite.LocalSprite { sprite = arabic, locale = "ar" } };
                Scene(go =>
                {
                    LocalizedSprite localized = go.AddComponent<LocalizedSprite>();
                    Host.Set(localized, "sprites", sprites);
                    Host.Set(localized, "defaultSprite", fallback);
                    // The test expects a SpriteRenderer to be on the object once LocalizedSprite
                    // has been added, without adding one itself.
                    spriteRenderer = go.GetComponent<SpriteRenderer>();
                });
                Scene(go =>
                {
                    LocalizedUIImage localized = go.AddComponent<LocalizedUIImage>();
                    Host.Set(localized, "sprites", new[] { new LocalizedUIImage.LocalSprite { sprite = english, locale = "en" }, new LocalizedUIImage.LocalSprite { sprite = arabic, locale = "ar" } });
                    Host.Set(localized, "defaultSprite", fallback);
                    image = go.GetComponent<Image>();
                });
                // A frame is needed before the components show their first text and sprites.
                Host.Frames(1);
                Assert.Equal(("Hello", TextAnchor.MiddleLeft), (uiText.text, uiText.alignment));
                Assert.Equal(("Hello", TextAlignment.Left), (mesh.text, mesh.alignment));
                Assert.Same(english, spriteRenderer.sprite);
                Assert.Same(english, image.sprite);

                LanguageLoader.SetLanguage("ar");
                // Switching language alone does not update the components; the change shows after
                // the next frame.
                Host.Frames(1);
                Assert.Equal((Marhaba, TextAnchor.MiddleRight), (uiText.text, uiText.alignment));
                Assert.Equal((Marhaba, TextAlignment.Right), (mesh.text, mesh.alignment));
                Assert.Same(arabic, spriteRenderer.sprite);
                Assert.Same(arabic, image.sprite);

                // back to left to right; no French sprite: the default
                LanguageLoader.SetLanguage("fr");
                Host.Frames(1);
                Assert.Equal(("Bonjour", TextAnchor.MiddleLeft), (uiText.text, uiText.alignment));
                Assert.Equal(("Bonjour", TextAlignment.Left), (mesh.text, mesh.alignment));
                Assert.Same(fallback, spriteRenderer.sprite);
                Assert.Same(fallback, image.sprite);
            }
        }

        [Fact]
        public void LocalizedTextKeepsItsStringUpToDateAcrossSwitches()
        {
            using (Start("en"))
            {
                // LocalizedText is a plain object, not a component, so its Text follows switches
                // without any frame being run.
                LocalizedText text = new LocalizedText("hello");
                Assert.Equal("Hello", text.Text);
                LanguageLoader.SetLanguage("fr");
                Assert.Equal("Bonjour", text.Text);
                LanguageLoader.SetLanguage("de");
                // After the failed switch to a language with no file, Text gives the braced id,
                // and it recovers when English is loaded again.
                Assert.Equal("{hello}", text.Text);
                LanguageLoader.SetLanguage("en");
                Assert.Equal("Hello", text.Text);
            }
        }
    }
}
