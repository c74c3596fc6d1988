using System;
using System.Collections.Generic;
using System.Reflection;
using CytaZa;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Plays the scene's part: holders made in code with their saved fields set before Awake, and the log collected.</summary>
    internal sealed class Host : IDisposable
    {
        public readonly List<string> Log = new List<string>();

        public Host()
        {
            EngineHost.Reset();
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            // Application.logMessageReceived is static, so a handler left attached would keep
            // adding later tests' messages to a finished test's Log.
            Application.logMessageReceived -= OnLog;
            EngineHost.Reset();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Plain logs are kept bare and the rest get their type in front, so tests can match
            // strings like "Warning: ..." exactly.
            Log.Add(type == LogType.Log ? condition : type + ": " + condition);
        }

        /// <summary>A script file's text with a new GUID, so that ScriptManager's cache gives each test its own script.</summary>
        public static TextAsset Asset(string body, string name = "test")
        {
            // Carriage returns are removed so a body written with CRLF line ends gives the same
            // script text as one written with LF.
            return new TextAsset("<script guid=" + Guid.NewGuid() + ">\n" + body.Replace("\r", "") + "\n</script>\n") { name = name };
        }

        public static T AddHolder<T>(GameObject go, TextAsset asset, params (string field, object value)[] fields) where T : MonoBehaviour
        {
            ScriptBrowser browser = new ScriptBrowser();
            browser.scriptAsset = asset;
            // Fields are set in order, so a caller that passes its own "script" replaces this
            // browser.
            var all = new List<(string field, object value)> { ("script", browser) };
            all.AddRange(fields);
            return Add<T>(go, all.ToArray());
        }

        /// <summary>Adds a component with its saved fields set before its Awake, as a scene would.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            bool active = go.activeSelf;
            // The component is added while the object is inactive so its Awake waits until the
            // fields are set. Restoring activeSelf then wakes it, unless the object was already
            // inactive.
            go.SetActive(false);
            T component = go.AddComponent<T>();
            foreach (var (field, value) in fields) Set(component, field, value);
            go.SetActive(active);
            return component;
        }

        public static ScriptComponent Run(TextAsset asset, string objectName = "holder")
        {
            return AddHolder<ScriptComponent>(new GameObject(objectName), asset);
        }

        /// <summary>Sets a field as a scene's saved value would, private ones of base classes included.</summary>
        public static void Set(object target, string field, object value)
        {
            // DeclaredOnly finds a private field only on the type that declares it, so the loop
            // walks up the base types. An unknown name throws rather than leaving a field silently
            // unset.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (info != null) { info.SetValue(target, value); return; }
            }
            throw new ArgumentException(field);
        }

        public static void Frames(int n)
        {
            EngineHost.RunFrames(n);
        }
    }
}
