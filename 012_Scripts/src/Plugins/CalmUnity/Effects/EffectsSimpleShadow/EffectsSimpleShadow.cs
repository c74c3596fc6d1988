/*
 * Draws a flat textured quad under this object as a cheap blob shadow. The first Update finds
 * parent unset and runs ShadowInit, which builds a material from the Hidden/SimpleShadow shader
 * with the atlas texture and then calls ShadowCreate. Later Updates keep the child quad at offset,
 * turn it to the parent's horizontal heading and scale it. The quad shows one cell of a 4 by 4
 * atlas chosen by slot.
 */
using UnityEngine;

public class EffectsSimpleShadow : MonoBehaviour {

	public Texture2D atlas;
	public Vector3 offset = new Vector3(0, 0.007f, 0);
	public int slot = 1;
	public Color tint = new Color(0.1f, 0.1f, 0.1f, 0.9f);
	public float scale = 2.15f;
	public float distanceMod = 0.35f;

	Material material;
	GameObject parent;
	GameObject shadow;

	MeshRenderer rend;
	float targetLastY;

	/// <summary>
	/// One below Unity's Transparent queue of 3000, so the shadow draws before transparent objects.
	/// </summary>
	int renderQueue = 2999;

	void ShadowInit () {

		parent = transform.gameObject;

		material = new Material(Shader.Find("Hidden/SimpleShadow"));

		if(!material) {
			Debug.LogWarning("Shader not found in resource (Hidden/SimpleShadow).\n");
		} else if(!atlas) {
			Debug.LogWarning("Atlas (shadow) not found in \"" + parent.name + "\".\n");
		} else {
			material.SetTexture("_MainTex", atlas);
		}

		ShadowCreate();

	}

	void ShadowCreate () {
	
		// Child of this object, so its local position and scale are relative to this transform.
		shadow = new GameObject("__shadow");
		shadow.transform.parent = parent.transform;

		Mesh mesh = new Mesh();
		mesh.name = "_shadow";
		Vector3[] v = new Vector3[4];
		// Unit quad in the x/z plane centred on the origin; scale later stretches only x and z.
		v[0].x = -0.5f;
		v[0].z = -0.5f;
		v[1].x = -0.5f;
		v[1].z = 0.5f;
		v[2].x = 0.5f;
		v[2].z = 0.5f;
		v[3].x = 0.5f;
		v[3].z = -0.5f;
		mesh.vertices = v;

		Vector3[] norm = new Vector3[4];
		norm[0] = Vector3.zero;
		norm[1] = Vector3.zero;
		norm[2] = Vector3.zero;
		norm[3] = Vector3.zero;
		mesh.normals = norm;

		int[] tri = new int[6];
		tri[0] = 0;
		tri[1] = 1;
		tri[2] = 2;
		tri[3] = 2;
		tri[4] = 3;
		tri[5] = 0;
		mesh.triangles = tri;

		// slot counts from 1, left to right, then row by row from the top of the texture. For
		// example, slot 6 gives column 1 and row index 2, so u spans 0.25..0.5 and v spans
		// 0.5..0.75.
		int intT = (slot - 1) % 4;
		int intL = 3 - ((slot - 1) / 4);
		float UVslot = 0.25f;
		Vector2[] uv = new Vector2[4];
		uv[0].x = UVslot * intT;
		uv[0].y = UVslot * intL;
		uv[1].x = UVslot * intT;
		uv[3].y = UVslot * intL;
		uv[1].y = UVslot * (1 + intL);
		uv[2].x = UVslot * (1 + intT);
		uv[2].y = UVslot * (1 + intL);
		uv[3].x = UVslot * (1 + intT);
		mesh.uv = uv;

		shadow.AddComponent<MeshFilter>().mesh = mesh;

		rend = shadow.AddComponent<MeshRenderer>();
		if(material) {
			material.renderQueue = renderQueue;
			material.SetColor("_ShadowTint", tint);
			rend.material = material;
		}

		RenderSafe(rend);

	}

	/// <summary>
	/// Turns off shadow casting, shadow receiving and probe lighting for the quad.
	/// </summary>
	void RenderSafe(Renderer rend) {
		rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		rend.receiveShadows = false;
		rend.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
	}

	void Shadow () {
		
		if(!parent) {
			ShadowInit();
		} else {
			Vector3 point = parent.transform.localPosition;
			point.y = offset.y;
			point.x = point.x + offset.x;
			point.z = point.z + offset.z;
			// Only offset decides the position: point.y is offset.y and x/z come straight from
			// offset, so the shadow keeps a fixed local spot.
			shadow.transform.localPosition = new Vector3(offset.x, point.y, offset.z);

			// Projecting the parent's forward onto the ground plane copies only its heading; if
			// the parent faces straight up or down the result is zero and the last rotation is
			// kept.
			Vector3 result = Vector3.ProjectOnPlane(parent.transform.rotation * Vector3.forward, Vector3.up);
			result = result.normalized;
			if(result != Vector3.zero) {
				shadow.transform.rotation = Quaternion.LookRotation(result, Vector3.up);
			}

			shadow.transform.localScale = new Vector3(scale, 1, scale);
		}

	}

	// LOOP	***********************************************************

	void Update () {
	
		Shadow();

	}

}
