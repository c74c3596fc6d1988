/*
 * Bakes colours sampled from vertexMap into the child mesh's vertex colours at start, and
 * publishes a damped oscillation as the global shader float _FoliageY. The oscillation does not
 * start on its own: FoliageGlobalInit must be called to seed the acceleration and set isAnimating,
 * after which Update advances one step per frame until the damping threshold falls to 0.001 or
 * below.
 */
using UnityEngine;

public class EffectsFoliage: MonoBehaviour
{
	public Texture2D vertexMap;
	[HideInInspector]public Vector3 force, dampen, dampPercent, dampDecrease, forceInit;
	[HideInInspector]public bool isAnimating;
	Vector3 velocity, acc, direction;
	Mesh mesh;
	void FoliageGetPixels()
	{
		if (!vertexMap)
		{
			Debug.LogError("Couldn't find a vertexmap in \"Effects Foliage\" on gameobject \"" + name + "\".\n");
			return;
		}
		mesh = GetComponentInChildren<MeshFilter>().mesh;
		int vertCount = mesh.vertices.Length;
		Color[] incolors = new Color[vertCount];
		// Each vertex takes the bilinear texture colour at its own UV, so the mesh needs one UV
		// per vertex.
		for (int v = 0; v < vertCount; v++)
		{
			incolors[v] = vertexMap.GetPixelBilinear(mesh.uv[v].x, mesh.uv[v].y);
		}
		mesh.colors = incolors;
	}
	public void FoliageGlobalInit()
	{
		// A zero or negative initial force starts the swing downward; a positive one starts it
		// upward.
		if (forceInit.y <= 0)
		{
			direction.y = -1;
		}
		else
		{
			direction.y = 1;
		}
		acc.y = forceInit.y;
		isAnimating = true;
	}
	void FoliageGlobalIterate()
	{
		acc.y += force.y * direction.y * Time.deltaTime;
		velocity.y += acc.y * Time.deltaTime;
		// Each time velocity overshoots the current threshold in the travel direction, the
		// direction flips and both acceleration and threshold shrink. For example, with dampen 1
		// and dampDecrease 0.5, the thresholds run 1, 0.5, 0.25 and so on.
		if (dampen.y * direction.y > velocity.y  &&  direction.y == -1)
		{
			direction.y = 1;
			acc.y = acc.y * dampPercent.y;
			dampen.y = dampen.y * dampDecrease.y;
		}
		if (dampen.y * direction.y < velocity.y  &&  direction.y == 1)
		{
			direction.y = -1;
			acc.y = acc.y * dampPercent.y;
			dampen.y = dampen.y * dampDecrease.y;
		}
		// Ending the animation zeroes only the y velocity, so the shader receives 0 this frame and
		// keeps it.
		if (dampen.y <= 0.001f)
		{
			isAnimating = false;
			velocity = new Vector3(velocity.x, 0, velocity.z);
		}
		Shader.SetGlobalFloat("_FoliageY", velocity.y);
	}
	void Start()
	{
		FoliageGetPixels();
		Shader.SetGlobalFloat("_FoliageY", 0);
	}
	void Update()
	{
		if (isAnimating)
		{
			FoliageGlobalIterate();
		}
	}
}
