/*
 * Draws each camera frame through a fade shader, feeding its _Alpha from feed every frame.
 */
using UnityEngine;

public class EffectsPost : MonoBehaviour
{
	public bool isBloom;
	/// <summary>
	/// Pushed to the shader's _Alpha each Update.
	/// </summary>
	public float feed;
	Material material;
	void Awake()
	{
		material = new Material(Shader.Find("-Calm-/Post: Fade"));
		if (!material)
		{
			Debug.LogWarning("Shader not found in resource (-Calm-/Post: Fade).\nBloom will not work.");
		}
	}
	void Update()
	{
		material.SetFloat("_Alpha", feed);
	}
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}
