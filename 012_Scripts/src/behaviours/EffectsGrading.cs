/*
 * Image effect that blends two colour lookup textures and applies the result to the camera image.
 * On every rendered frame, the PostAmpCache material first blends LutTexture toward
 * LutBlendTexture by BlendAmount into a cached render texture; PostAmp then grades the source
 * through that cache. Materials and cache are created in OnEnable and destroyed in OnDisable, and
 * Init exposes the instance through the static grading field.
 */
using UnityEngine;

public class EffectsGrading : MonoBehaviour
{
	public static EffectsGrading grading;
	public void Init()
	{
		grading = this;
	}
	/// <summary>
	/// A 32-step LUT stored as 32 slices of 32×32 laid side by side, giving a 1024×32 texture.
	/// </summary>
	public const int LutSize = 32;
	public const int LutWidth = LutSize * LutSize;
	public const int LutHeight = LutSize;
	[HideInInspector] public float BlendAmount;
	[HideInInspector] public Texture LutTexture;
	[HideInInspector] public Texture LutBlendTexture;
	RenderTexture blendCacheLut;
	Material materialBlend;
	Material materialBlendCache;
	int ScreenHeightLast;
	void OnEnable()
	{
		if (!CreateMaterials())
		{
			Debug.LogWarning("Materials not created");
		}
	}
	void CreateHelperTextures()
	{
		ReleaseTextures();
		(this.blendCacheLut = new RenderTexture(LutWidth, LutHeight, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear)).hideFlags = HideFlags.HideAndDontSave;
		blendCacheLut.name = "BlendCacheLut";
		blendCacheLut.wrapMode = TextureWrapMode.Clamp;
		blendCacheLut.useMipMap = false;
		blendCacheLut.anisoLevel = 0;
		blendCacheLut.Create();
	}
	bool CreateMaterials()
	{
		Shader shader = Shader.Find("Hidden/PostAmp");
		Shader shader2 = Shader.Find("Hidden/PostAmpCache");
		ReleaseMaterials();
		materialBlend = new Material(shader);
		materialBlendCache = new Material(shader2);
		CreateHelperTextures();
		return true;
	}
	void OnDisable()
	{
		ReleaseTextures();
		ReleaseMaterials();
	}
	void ReleaseMaterials()
	{
		if (materialBlend != null)
		{
			DestroyImmediate(materialBlend);
			materialBlend = null;
		}
		if (materialBlendCache != null)
		{
			DestroyImmediate(materialBlendCache);
			materialBlendCache = null;
		}
	}
	void ReleaseTextures()
	{
		if (blendCacheLut != null)
		{
			DestroyImmediate(blendCacheLut);
			blendCacheLut = null;
		}
	}
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		materialBlendCache.SetFloat("_lerpAmount", BlendAmount);
		materialBlendCache.SetTexture("_RgbTex", LutTexture);
		materialBlendCache.SetTexture("_LerpRgbTex", LutBlendTexture);
		Material quadMaterial = materialBlend;
		quadMaterial.SetFloat("_lerpAmount", BlendAmount);
		// The cache must be filled before the second blit samples it as _RgbBlendCacheTex.
		Graphics.Blit(LutTexture, blendCacheLut, materialBlendCache, 0);
		quadMaterial.SetTexture("_RgbBlendCacheTex", blendCacheLut);
		Graphics.Blit(source, destination, quadMaterial, 0);
		// Marks the cache contents as no longer needed once this frame's grading is done.
		blendCacheLut.DiscardContents();
	}
}
