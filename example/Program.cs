using System;
using System.IO;
using System.Reflection;
using CytaZa;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the engine's part for one script file: a GameObject with a ScriptComponent whose script is the
    /// file, frames run until the script is no longer active or the frame limit passes.
    /// Usage: dotnet run --project example -- &lt;script file&gt; [frame limit]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frameLimit = 600;
            if (args.Length < 1 || !File.Exists(args[0]) || (args.Length > 1 && !int.TryParse(args[1], out frameLimit)))
            {
                Console.Error.WriteLine("Usage: dotnet run --project example -- <script file> [frame limit]");
                return 2;
            }

            TextAsset asset = new TextAsset(File.ReadAllText(args[0])) { name = Path.GetFileNameWithoutExtension(args[0]) };

            // As a scene would: the component's saved fields are set before its Awake, which runs on activation.
            GameObject holder = new GameObject("Script Holder");
            holder.SetActive(false);
            ScriptComponent component = holder.AddComponent<ScriptComponent>();
            ScriptBrowser browser = new ScriptBrowser();
            browser.scriptAsset = asset;
            typeof(ScriptComponent).GetField("script", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, browser);
            holder.SetActive(true);

            // The script may outlive its holder (a level load destroys it while the script goes on in the background).
            Script script = component.Script;
            int frames = 0;
            while (script != null && script.IsActive && frames < frameLimit)
            {
                EngineHost.RunFrame();
                frames++;
            }

            bool finished = script == null || !script.IsActive;
            Console.WriteLine("[example] {0} after {1} frames ({2:0.00} s).", finished ? "Script finished" : "Frame limit reached", frames, Time.time);
            return finished ? 0 : 1;
        }
    }
}
