/*
 * Full-screen bloom, run on every rendered frame. Pass 1 samples the frame into a quarter-size
 * buffer. Pass 2 then blurs it horizontally into the second buffer and vertically back again. Pass
 * 0 combines the blurred result with the original frame. The buffers are created on first render
 * and freed on disable, and the shader material comes from Start, which OnRenderImage relies on.
 */
using UnityEngine;

public class EffectsBloom : MonoBehaviour {
    [HideInInspector]
    public float Intensity = 0.03f;

    [HideInInspector]
    public float Threshold = 0.5f;

    [HideInInspector]
    public float BlurWidth = 1.4f;

    [HideInInspector]
    public bool isDone = false;

    [HideInInspector]
    public Material material;

    bool isBlocked;
    bool isInit = false;
    float ScreenHeightLast;

    [HideInInspector]
    public Texture2D screenshot;
    RenderTexture snapshot;
    private RenderTexture m_tempRtA = null;
    private RenderTexture m_tempRtB = null;

    float width;
    int divider = 4;
    int dividerLast;

    void OnDisable()
    {
        ReleaseRT();
    }

    void ReleaseRT()
    {
        if (m_tempRtA)
        {
            DestroyImmediate(m_tempRtA);
            m_tempRtA = null;
        }

        if (m_tempRtB)
        {
            DestroyImmediate(m_tempRtB);
            m_tempRtB = null;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        CreateBuffers();

        // The fourth component scales intensity by the range above the threshold: 0.03 with a
        // threshold of 0.5 gives 0.06. Threshold must therefore stay below 1.
        material.SetVector("_Parameter", new Vector4(0.0f, 0.0f, Threshold, Intensity / (1.0f - Threshold)));
        // One source texel in UV units, for example 1/1920 for a frame 1920 pixels wide.
        float texelWidth = (1.0f / (source.width * 1.0f));
        float height = (1.0f / (source.height * 1.0f));
        
        material.SetVector("_OffsetsA", new Vector4(1.5f * texelWidth, 1.5f * height, -1.5f * texelWidth, 1.5f * height));
        material.SetVector("_OffsetsB", new Vector4(-1.5f * texelWidth, -1.5f * height, 1.5f * texelWidth, -1.5f * height));
        // Four diagonal taps, each 1.5 texels away, fill the small buffer B.
        Graphics.Blit(source, m_tempRtB, material, 1);

        // The blur scale is recomputed only when the screen height changes. A height of 1024 gives
        // 4, and 512 gives 2.
        if (Screen.height != ScreenHeightLast)
        {
            ScreenHeightLast = Screen.height;
            width = 4.0f * (Screen.height / 1024.0f);
        }

        // Texel sizes still come from the full-size source, now stretched by BlurWidth: 1.4 × 4
        // gives 5.6 texels at a height of 1024.
        texelWidth *= this.BlurWidth * width;
        height *= this.BlurWidth * width;

        material.SetVector("_OffsetsA", new Vector4(1.5f * texelWidth, 0.0f, -1.5f * texelWidth, 0.0f));
        material.SetVector("_OffsetsB", new Vector4(0.5f * texelWidth, 0.0f, -0.5f * texelWidth, 0.0f));
        // The horizontal blur runs B to A and the vertical blur runs A to B, leaving the result in
        // B, which is bound as _Bloom for the final composite.
        Graphics.Blit(m_tempRtB, m_tempRtA, material, 2);
        material.SetVector("_OffsetsA", new Vector4(0.0f, 1.5f * height, 0.0f, -1.5f * height));
        material.SetVector("_OffsetsB", new Vector4(0.0f, 0.5f * height, 0.0f, -0.5f * height));
        Graphics.Blit(m_tempRtA, m_tempRtB, material, 2);
        material.SetTexture("_Bloom", m_tempRtB);
        Graphics.Blit(source, destination, material, 0);

        // The contents are dropped after each frame, but the buffers themselves are kept for
        // reuse.
        m_tempRtB.DiscardContents();
        m_tempRtA.DiscardContents();
    }

    void CreateBuffers()
    {

        // Buffers are sized from the screen only on first use and are not resized later. With
        // divider 4, a 1920×1080 screen gives 480×270.
        if (m_tempRtA == null)
        {
            m_tempRtA = new RenderTexture(Screen.width / divider, Screen.height / divider, 0);
            m_tempRtA.hideFlags = HideFlags.DontSave;
        }

        if (m_tempRtB == null)
        {
            m_tempRtB = new RenderTexture(Screen.width / divider, Screen.height / divider, 0);
            m_tempRtB.hideFlags = HideFlags.DontSave;
        }
    }

    void Start()
    {
        material = new Material(Shader.Find("Hidden/PostBloom"));
    }
}
