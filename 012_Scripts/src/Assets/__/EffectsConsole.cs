/*
 * Sets up the camera post effects and an in-game log viewer. Start adds grading, bloom and fade
 * components to the main camera. On devices reporting 256 MB of graphics memory or less, it also
 * lowers the resolution and the effect flags. Every frame, Update copies the flags onto those
 * effects and handles the key toggles. Engine log messages are collected through HandleLog into a
 * list. ConsoleWindow draws that list inside a window that a separate EffectsConsoleGUI component
 * hosts while the console is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectsConsole : MonoBehaviour
{
    [HideInInspector]
    public EffectsGrading grading;
    [HideInInspector]
    private EffectsFade fade;
    [HideInInspector]
    private EffectsBloom bloom;

    public bool isConsole;
    public bool isAmplify = false;
    public bool isBloom = true;
    public bool isFade = true;
    public bool isResolution = true;
    /// <summary>
    /// Either key opens or closes the console, so devices without a backslash key can use the back
    /// quote.
    /// </summary>
    KeyCode toggleKey = KeyCode.Backslash;
    KeyCode toggleKeyAndroid = KeyCode.BackQuote;

    /// <summary>
    /// Grows with every message received while enabled. The only thing that clears it is keypad
    /// multiply while the console is open.
    /// </summary>
    List<Log> logs = new List<Log>();

    struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }

    const int margin = 5;
    /// <summary>
    /// Looked up for each entry in ConsoleWindow to tint its label by severity.
    /// </summary>
    static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow },
    };

    [HideInInspector]
    public Rect windowRect = new Rect(1f, 0f, 0f, 0f);
    Vector2 scrollPosition;
    GUIStyle style;

    EffectsConsoleGUI con;

    /// <summary>
    /// Static, so the first measured screen size survives later instances and resolution changes.
    /// All resolution percentages are taken from it.
    /// </summary>
    static int nativeX;
    static int nativeY;

    /// <summary>
    /// Render scale as a percentage of the native size, changed in steps of 5.
    /// </summary>
    int resolution = 100;

    int frames;
    int screenXLast;
    int screenYLast;

    float timer;
    int logCount;
    bool isInit = false;
    bool isIOS;

    void OnEnable()
    {
        // Subscription is tied to enable and disable, so messages logged while this component is
        // disabled are not captured.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void Start()
    {
        // Needs Camera.main at Start. Each Start adds a new set of effect components to that
        // camera.
        grading = Camera.main.gameObject.AddComponent<EffectsGrading>();
        grading.enabled = isAmplify;

        bloom = Camera.main.gameObject.AddComponent<EffectsBloom>();
        bloom.enabled = isBloom;

        fade = Camera.main.gameObject.AddComponent<EffectsFade>();
        // The fade gets its own material and a back reference to this console.
        fade.materialReference = new Material(Shader.Find("Hidden/PostFade"));
        fade.enabled = isFade;
        fade.console = this;

        if (isConsole)
        {
            ConsoleCreate();
        }

        // The native size is captured only while still unknown, and this happens before any
        // ResolutionSet call can shrink the screen.
        if (nativeX<1 || nativeY<1)
        {
            nativeX = Screen.width;
            nativeY = Screen.height;
        }

        // Turning the flags off here takes effect in the next Update, which copies them onto
        // grading and bloom.
        if (SystemInfo.graphicsMemorySize <= 256)
        {
            resolution = 55;
            isAmplify = false;
            isBloom = false;
            isFade = true;

            if (isResolution)
            {
                ResolutionSet(resolution);
            }
        }
        
    }

    void ResolutionSet(int percentage)
    {
        // Converts the percentage to pixels of the native size: 55% of 1920×1080 gives 1056×594.
        float percentageFloat = percentage * 0.01f;
        int width = (int)Mathf.Floor(nativeX * percentageFloat);
        int height = (int)Mathf.Floor(nativeY * percentageFloat);
        Screen.SetResolution(width, height, true, 220);
        Debug.Log(percentage + "% of init");
    }

    void Update()
    {
        if (Input.GetKeyDown(toggleKey) || Input.GetKeyDown(toggleKeyAndroid))
        {
            isConsole = !isConsole;

            if (!isConsole)
            {
                ConsoleDestroy();
            }
            else
            {
                ConsoleCreate();
            }
        }

        // Flags are applied every frame, so inspector changes take effect without a key press.
        if (grading)
        {
            grading.enabled = isAmplify;
        }

        if (bloom)
        {
            bloom.enabled = isBloom;
        }

        // A fade with time left stays on only while isFade is set. Otherwise the fade is switched
        // off, unless it is a fade-in, whose finished image then stays drawn.
        if (fade && isFade && fade.timeRemain > 0)
        {
            fade.enabled = true;
        }
        else if (!fade.isFadeIn)
        {
            fade.enabled = false;
        }

        if (isConsole)
        {
            if (Input.GetKeyDown(KeyCode.KeypadMultiply))
            {
                logs.Clear();
            }

            if (!isIOS && isResolution)
            {
                // Plus stops at 100 and minus stops at 5; from 10, one more minus gives 5 and then
                // nothing.
                if (Input.GetKeyDown(KeyCode.KeypadPlus) && resolution<100)
                {
                    resolution += 5;
                    ResolutionSet(resolution);
                }

                if (Input.GetKeyDown(KeyCode.KeypadMinus) && resolution>5)
                {
                    resolution -= 5;
                    ResolutionSet(resolution);
                }
            }
            else if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                Debug.LogWarning("Resolution isn't changeable in gles2 due to verified bug in Unity");
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                isAmplify = !isAmplify;

                if (grading)
                {
                    grading.enabled = isAmplify;
                    Debug.Log("Amplify " + isAmplify);
                }
            }

            if (Input.GetKeyDown(KeyCode.W))
            {
                isBloom = !isBloom;

                if (bloom)
                {
                    bloom.enabled = isBloom;
                    Debug.Log("Bloom " + isBloom);
                }
            }

            // Switching the fade this way lasts only until the fade check near the top of the next
            // Update, which decides from timeRemain and isFadeIn.
            if (Input.GetKeyDown(KeyCode.E))
            {
                isFade = !isFade;

                if (fade)
                {
                    fade.enabled = isFade;
                    Debug.Log("Fade " + isFade);
                }
            }

            // The window rectangle is recomputed only when the screen size changes, and it fills
            // the right side of the screen. At 1920×1080: x = 5 + 960 + 192 = 1157, y = 5, width =
            // 960 − 10 − 192 = 758, height = 1080 − 10 − 108 = 962.
            if ((Screen.width != screenXLast) || (Screen.height != screenYLast))
            {
                screenXLast = Screen.width;
                screenYLast = Screen.height;
                // Resetting the count makes the next ConsoleWindow call scroll to the newest
                // entries again.
                logCount = 0;
                int windowX = margin + Screen.width / 2 + Screen.width / 10;
                int windowY = margin;
                int windowWidth = Screen.width / 2 - margin * 2 - Screen.width / 10;
                int windowHeight = Screen.height - margin * 2 - Screen.height / 10;
                windowRect = new Rect(windowX, windowY, windowWidth, windowHeight);
            }
        }
    }

    private void ConsoleDestroy()
    {
        // Removing the GUI component stops the window from being drawn, while logs keep being
        // collected.
        Destroy(con);
        System.GC.Collect();
    }

    void ConsoleCreate()
    {
        // A new GUI component is added on every open; ConsoleDestroy removes it again.
        con = gameObject.AddComponent<EffectsConsoleGUI>();
        con.parent = this;

        // Device details are logged only on the first open. They go through HandleLog, so they
        // appear in the console itself.
        if (isInit == false)
        {
            isInit = true;
            string info = string.Empty;
            info += SystemInfo.operatingSystem;
            int freq = SystemInfo.processorFrequency;
            // The frequency is in MHz: 2400 becomes round(24) × 0.1 = 2.4 GHz.
            info += "\nCpu (" + SystemInfo.processorCount + "x) " + Mathf.Round(freq * 0.01f) * 0.1f + " GHz";
            info += "\nMemory " + SystemInfo.systemMemorySize + " MB";
            Debug.LogWarning(info);

            info = string.Empty;
            info += "GpuName " + SystemInfo.graphicsDeviceName;
            info += "\nGpuType " + SystemInfo.graphicsDeviceType;
            info += "\nGpuVendor " + SystemInfo.graphicsDeviceVendor;
            info += "\nGpuVersion " + SystemInfo.graphicsDeviceVersion;
            info += "\nGpuMemory " + SystemInfo.graphicsMemorySize + " MB";
            info += "\nGpuMultiThreaded " + SystemInfo.graphicsMultiThreaded;
            Debug.Log(info);

            string f = string.Empty;
            if (SystemInfo.SupportsTextureFormat(TextureFormat.Alpha8)) f += "Alpha8";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB4444)) f += "\nARGB4444";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB24)) f += "\nRGB24";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA32)) f += "\nRGBA32";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB32)) f += "\nARGB32";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.R16)) f += "\nR16";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.BGRA32)) f += "\nBGRA32";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.YUY2)) f += "\nYUY2";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1)) f += "\nDXT1";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT5)) f += "\nDXT5";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1Crunched)) f += "\nDXT1Crunched";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT5Crunched)) f += "\nDXT5Crunched";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB2)) f += "\nPVRTC_RGB2";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA2)) f += "\nPVRTC_RGBA2";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB4)) f += "\nPVRTC_RGB4";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4)) f += "\nPVRTC_RGBA4";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4)) f += "\nETC_RGB4";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGB)) f += "\nETC2_RGB";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA1)) f += "\nETC2_RGBA1";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8)) f += "\nETC2_RGBA8";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4_3DS)) f += "\nETC_RGB4_3DS";
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGBA8_3DS)) f += "\nETC_RGBA8_3DS";
            Debug.Log(f);

            Debug.LogWarning("AntiAliasing " + QualitySettings.antiAliasing);
        }
    }

    public void ConsoleWindow(int windowID)
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        for (int i = 0; i < logs.Count; i++)
        {
            var log = logs[i];

            GUI.contentColor = logTypeColors[log.type];
            GUILayout.Label(log.message);
        }

        // The view scrolls down by 50 per entry only when the count has changed since the last
        // draw. So new messages pull the view along, while manual scrolling holds until the next
        // message arrives.
        if (logs.Count != logCount)
        {
            logCount = logs.Count;
            scrollPosition.y = logCount * 50;
        }

        GUILayout.EndScrollView();
        // Resets the global GUI colours after the loop tinted them per entry.
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.gray;
        GUI.color = Color.black;
    }

    /// <summary>
    /// The stack trace is stored, but the window shows only the message.
    /// </summary>
    void HandleLog(string message, string stackTrace, LogType type)
    {
        logs.Add(new Log()
        {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }
}
