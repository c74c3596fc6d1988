/*
 * Builds poolSize quads parented to the main camera, each with its own material, offset and scale,
 * and scrolls their textures by writing _AnimateU and _AnimateV. Update spreads the work: timer
 * gains updateFrequence × poolSize per second, and each whole unit refreshes one quad in
 * round-robin. Each quad is therefore refreshed about updateFrequence times per second, with at
 * most one full pass per frame. Each refresh advances by the unscaled time since that quad's last
 * refresh, so the scroll speed does not depend on the refresh rate.
 */
using UnityEngine;

public class EffectsParallax : MonoBehaviour
{
	public int poolSize;
	public Material[] material;
	public Vector3[] offset;
	public Vector2[] speed;
	public Vector2[] scale;
	public float updateFrequence = 220;
	/// <summary>
	/// Scales speed so that a speed of 1 moves 0.01 UV units per second.
	/// </summary>
	float editMultiply = 0.01f;
	bool isFunctional;
	GameObject[] parallaxObj;
	Vector3[] offsetLast;
	Vector2[] scaleLast;
	float timer;
	float[] timeBuffer;
	Vector2[] uvAnim;
	int elementNow;
	void ParallaxInit()
	{
		string errorMsg = string.Empty;
		// All problems are collected into one log entry; any problem stops setup, isFunctional
		// stays false, and Update does nothing.
		if (material.Length < poolSize)
		{
			errorMsg += "\n• less materials than objects.";
		}
		for (int i = 0; i < material.Length; i++)
		{
			if (material[i] == null)
			{
				errorMsg += "\n• a null material at " + i + ".";
			}
		}
		if (offset.Length < poolSize)
		{
			errorMsg += "\n• less offsets than objects.";
		}
		if (speed.Length < poolSize)
		{
			errorMsg += "\n• less speeds than objects.";
		}
		if (scale.Length < poolSize)
		{
			errorMsg += "\n• less scales than objects.";
		}
		if (errorMsg.Length > 0)
		{
			Debug.LogError("Parallax has:" + errorMsg + "\n");
			return;
		}
		parallaxObj = new GameObject[poolSize];
		for (int i = 0; i < poolSize; i++)
		{
			parallaxObj[i] = new GameObject("__parallax");
			MeshAdd(parallaxObj[i], i);
		}
		offsetLast = new Vector3[offset.Length];
		for (int i = 0; i < offset.Length; i++)
		{
			offsetLast[i].x = offset[i].x;
			offsetLast[i].y = offset[i].y;
			offsetLast[i].z = offset[i].z;
		}
		scaleLast = new Vector2[scale.Length];
		for (int i = 0; i < scale.Length; i++)
		{
			scaleLast[i].x = scale[i].x;
			scaleLast[i].y = scale[i].y;
		}
		timeBuffer = new float[poolSize];
		for (int i = 0; i < poolSize; i++)
		{
			// Each quad measures its first scroll step from the moment of setup.
			timeBuffer[i] = Time.unscaledTime;
		}
		uvAnim = new Vector2[poolSize];
		isFunctional = true;
	}
	void ParallaxUpdate()
	{
		if (isFunctional)
		{
			// For example, with updateFrequence 220, poolSize 3 and a frame of 1/60 s, timer gains
			// 11, is capped to 3, and each quad is refreshed once.
			timer += Time.deltaTime * updateFrequence * poolSize;
			if (timer > poolSize)
			{
				timer = poolSize;
			}
			while (timer >= 1)
			{
				timer--;
				// Calculate new UV
				float timeNow = Time.unscaledTime;
				uvAnim[elementNow].x += ((timeNow - timeBuffer[elementNow]) * speed[elementNow].x) * editMultiply;
				uvAnim[elementNow].y += ((timeNow - timeBuffer[elementNow]) * speed[elementNow].y) * editMultiply;
				// Repeat wraps the scroll offsets into the range 0 to 1, so they do not grow
				// without bound.
				uvAnim[elementNow].x = Mathf.Repeat(uvAnim[elementNow].x, 1);
				uvAnim[elementNow].y = Mathf.Repeat(uvAnim[elementNow].y, 1);
				timeBuffer[elementNow] = timeNow;
				Renderer render = parallaxObj[elementNow].GetComponent<Renderer>();
				render.material.SetFloat("_AnimateU", uvAnim[elementNow].x);
				render.material.SetFloat("_AnimateV", uvAnim[elementNow].y);
				elementNow++;
				if (elementNow >= poolSize)
				{
					elementNow = 0;
				}
			}
		}
	}
	void MeshAdd(GameObject obj, int element)
	{
		Transform trans = obj.transform;
		// Requires a camera tagged MainCamera; the quads follow it.
		trans.parent = Camera.main.transform;
		trans.localEulerAngles = Vector3.zero;
		trans.localPosition = offset[element];
		trans.localScale = scale[element];
		// Prepare mesh
		Mesh mesh = obj.AddComponent<MeshFilter>().mesh;
		mesh.name = "__";
		Vector3[] var = new Vector3[4];
		// A unit quad centred on the origin in the XY plane, split into two triangles, with UV
		// corners matching the positions.
		var[0] = new Vector3(-0.5f, -0.5f);
		var[1] = new Vector3(-0.5f, 0.5f);
		var[2] = new Vector3(0.5f, 0.5f);
		var[3] = new Vector3(0.5f, -0.5f);
		mesh.vertices = var;
		int[] tri = new int[6];
		tri[0] = 0;
		tri[1] = 1;
		tri[2] = 2;
		tri[3] = 2;
		tri[4] = 3;
		tri[5] = 0;
		mesh.triangles = tri;
		int vCount = 4;
		Vector3[] normals = new Vector3[vCount];
		for (int v = 0; v < vCount; v++)
		{
			normals[v] = new Vector3(1, 1, 1);
		}
		mesh.normals = normals;
		Vector2[] uv = new Vector2[4];
		uv[0] = new Vector2(0, 0);
		uv[1] = new Vector2(0, 1);
		uv[2] = new Vector2(1, 1);
		uv[3] = new Vector2(1, 0);
		mesh.uv = uv;

		MeshRenderer rend = obj.AddComponent<MeshRenderer>();
		rend.material = material[element];
		// Each quad gets its own instance of the material, placed in render queue 3000.
		rend.material.renderQueue = 3000;
		RenderSafe(rend);
	}
	void RenderSafe(Renderer rend)
	{
		rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		rend.receiveShadows = false;
		rend.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
	}
	void Start()
	{
		ParallaxInit();
	}
	void Update()
	{
		ParallaxUpdate();
	}
}
