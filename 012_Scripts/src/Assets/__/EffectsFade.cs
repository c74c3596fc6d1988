/*
 * Full-screen fade through a material. FadeStart sets the direction, colour and duration. Each
 * Update then runs timeRemain from 1 down to 0 and feeds it to the material's alpha. OnRenderImage
 * sends every frame through the material and can grab one snapshot of the frame when isCapturing
 * is set. isDone tells callers when a blocked fade has finished; an unblocked fade reports done at
 * once.
 */
using UnityEngine;

public class EffectsFade : MonoBehaviour
{
    [HideInInspector]
    public Color fadeColor;

    [HideInInspector]
    public float timeRemain;

    [HideInInspector]
    public bool isDone = false;

    [HideInInspector]
    public bool isFadeIn;

    [HideInInspector]
    public bool isFadeToColor;

    [HideInInspector]
    public bool isCapturing;

    [HideInInspector]
    public Material materialReference;

    [HideInInspector]
    public Texture2D screenshot;

    [HideInInspector]
    public EffectsConsole console;

    float timeFade;

    bool isBlocked;
    bool isInit = false;

    float ScreenHeightLast;
    RenderTexture snapshot;

    float width;

    void FadeInit()
    {
        if (!isInit)
        {
            isInit = true;
            // The screenshot texture is created once, on the first fade, at the screen size of
            // that moment.
            screenshot = new Texture2D(Screen.width, Screen.height);
        }
    }

	public void FadeStart(float seconds, bool blocked)
    {
        FadeInit();
        isDone = false;
        // timeRemain is progress from 1 to 0, not seconds; timeFade sets how fast it falls.
        timeRemain = 1f;
        timeFade = seconds;
        isBlocked = blocked;

        // The bool becomes 1 or 0 for the shader.
        materialReference.SetFloat("_IsFadeColor", System.Convert.ToSingle(isFadeToColor));
        materialReference.SetColor("_FadeColor", fadeColor);

        // Starting alpha is 1 for a fade-out and 0 for a fade-in, and Fade moves it toward the
        // other end.
        if (!isFadeIn)
        {
            materialReference.SetFloat("_Alpha", 1f);
        }
        else
        {
            materialReference.SetFloat("_Alpha", 0f);
        }

        if (!isBlocked)
        {
            isDone = true;
        }
    }

    void Fade ()
    {
        FadeInit();

        if (timeRemain>0)
        {
            // Unscaled time keeps fades running while timeScale is 0. With 2 seconds at 60 fps,
            // each frame removes about 0.0083, so the fade reaches 0 after 120 frames.
            timeRemain -= Time.unscaledDeltaTime / timeFade;

            if (!isFadeIn)
            {
                materialReference.SetFloat("_Alpha", timeRemain);
            }
            else
            {
                materialReference.SetFloat("_Alpha", 1f-timeRemain);
            }

            // Clamps to exactly 0 and sets the end alpha, so an overshoot can't leave alpha
            // outside 0 to 1.
            if (timeRemain <= 0f)
            {
                timeRemain = 0f;

                if (!isFadeIn)
                {
                    materialReference.SetFloat("_Alpha", 0f);
                }
                else
                {
                    materialReference.SetFloat("_Alpha", 1f);
                }

                if (isBlocked)
                {
                    isDone = true;
                }
            }
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The flag is cleared first so only one frame is grabbed, and any earlier snapshot goes
        // back to the temporary pool.
        if(isCapturing)
        {
            isCapturing = false;

            if (snapshot != null)
            {
                RenderTexture.ReleaseTemporary(snapshot);
                snapshot = null;
            }
            var w = Screen.width;
            var h = Screen.height;
            var format = RenderTextureFormat.ARGB32;
            snapshot = RenderTexture.GetTemporary(w, h, 0, format, RenderTextureReadWrite.Default, 1);

            if (snapshot == null)
            {
                snapshot = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);
            }
            if (!snapshot)
            {
                Debug.LogWarning("Blit failed");
            }
            // With no pass index, every pass of the material runs. The result is then bound as
            // _Screenshot for the following frames.
            Graphics.Blit(source, snapshot, materialReference);
            materialReference.SetTexture("_Screenshot", snapshot);
        }

        // Every frame goes through pass 0 whenever this component is enabled, which is why the
        // console switches it off when no fade is due.
        Graphics.Blit(source, destination, materialReference, 0);
    }

    void Update()
    {
        Fade();
    }
}
