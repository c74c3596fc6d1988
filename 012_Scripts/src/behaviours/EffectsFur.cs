/*
 * Rebuilds two sibling skinned meshes that share the character's bones: a combined clothing mesh
 * and a multi-shell fur mesh. Each frame, ClothingCheck compares clothingReference against the
 * names cached at the last check. On a change, ClothingUpdate merges each piece's mesh into the
 * clothing object and fills cutVertexCharacter from each piece's alpha map. It then calls
 * IndiceOptimizeCharacter and FurUpdate, which read those flags, so they must run after the flags
 * are filled. FurCheck builds the fur once while isFurActive is set and destroys it when the flag
 * is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class EffectsFur : MonoBehaviour
{
	public bool isFurActive = true;
	public byte shellsAmount = 5;
	public Material shellsMaterial;
	public Texture2D vertexMap;
	public Material clothingAtlasMaterial;
	public GameObject[] clothingReference;
	public int clothingAtlasSide = 4;
	public int renderQueue = 3000;
	/// <summary>
	/// Name of each referenced object at the last check, with null for an empty slot; compared by
	/// index to detect swaps and removals.
	/// </summary>
	string[] clothingElementsLast;
	/// <summary>
	/// The character's full triangle list, captured on the first rebuild, so each later cut starts
	/// from every triangle rather than from an already-cut list.
	/// </summary>
	int[] backupTriangles;
	/// <summary>
	/// One flag per character vertex, true when any clothing piece's cut map has alpha below 1 at
	/// that vertex's UV.
	/// </summary>
	bool[] cutVertexCharacter;
	bool[] cutGreen;
	int clothingReferenceLengthLast;
	GameObject clothChild;
	SkinnedMeshRenderer clothChildSkinnedMesh;
	bool isInitDone;
	CombineInstance[] bankMesh;
	bool isMeshInit;
	GameObject furChild;
	Mesh furMesh;
	SkinnedMeshRenderer skinnedMeshRenderer;
	int layer;
	void ClothingCheck()
	{
		bool toggleIsUpdateToBeMade, removedOne;
		toggleIsUpdateToBeMade = removedOne = false;
		// A length change reallocates the name cache; a new length of 0 neither reallocates nor
		// requests an update.
		if (clothingReference.Length != clothingReferenceLengthLast)
		{
			clothingReferenceLengthLast = clothingReference.Length;
			if (clothingReference.Length > 0)
			{
				ClothingElementsLast();
				toggleIsUpdateToBeMade = true;
			}
		}
		for (int i = 0; i < clothingReference.Length; i++)
		{
			if (clothingReference[i])
			{
				GameObject go = clothingReference[i];
				// Only the first changed name is handled per frame because of the break; any later
				// mismatch is found on a following frame and triggers another rebuild.
				if (go.name != clothingElementsLast[i])
				{
					toggleIsUpdateToBeMade = true;
					clothingElementsLast[i] = go.name;
					break;
				}
			}
			else
			{
				// Emptying a slot forces a rebuild even when no clothing remains, so the old
				// clothing object is destroyed.
				if (clothingElementsLast[i] != null)
				{
					clothingElementsLast[i] = null;
					toggleIsUpdateToBeMade = true;
					removedOne = true;
				}
			}
		}
		bool performUpdate = false;
		// A change alone is not enough; at least one non-null reference must remain, unless a slot
		// was emptied.
		if (toggleIsUpdateToBeMade)
		{
			for (int i = 0; i < clothingReference.Length; i++)
			{
				if (clothingReference[i])
				{
					performUpdate = true;
				}
			}
		}
		if (performUpdate == true || removedOne == true)
		{
			ClothingUpdate();
		}
	}
	void ClothingElementsLast()
	{
		clothingElementsLast = new string[clothingReference.Length];
		for (int i = 0; i < clothingReference.Length; i++)
		{
			if (clothingReference[i])
			{
				clothingElementsLast[i] = clothingReference[i].name;
			}
		}
	}
	void PopulateCutArray(bool[] array, bool value)
	{
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
		}
	}
	void IndiceOptimizeCharacter()
	{
		// A new mesh is built from the shared mesh's vertex data but with backupTriangles, so the
		// cut is always applied to the full triangle set.
		Mesh mesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
		Mesh replace = new Mesh();
		replace.vertices = mesh.vertices;
		replace.triangles = backupTriangles;
		replace.uv = mesh.uv;
		replace.normals = mesh.normals;
		replace.bindposes = mesh.bindposes;
		replace.boneWeights = mesh.boneWeights;
		replace.name = "body";
		replace.triangles = IndiceRemoveTriangles(replace.triangles);
		GetComponent<SkinnedMeshRenderer>().sharedMesh = replace;
		GetComponent<SkinnedMeshRenderer>().quality = SkinQuality.Bone4;
	}
	int[] IndiceRemoveTriangles(int[] triangles)
	{
		List<int> triList = new List<int>(triangles);
		var triCount = triList.Count / 3;
		// Walking triangles from the end lets RemoveRange drop entries without shifting the ones
		// still to be visited. A triangle goes only when all three vertices are cut, so flags of
		// true, true, false keep it.
		for (int tri = triCount - 1; tri >= 0; tri--)
		{
			var index = new int[] { triList[tri * 3], triList[tri * 3 + 1], triList[tri * 3 + 2] };
			var cut0 = cutVertexCharacter[index[0]];
			var cut1 = cutVertexCharacter[index[1]];
			var cut2 = cutVertexCharacter[index[2]];
			if (cut0 == true &&
				cut1 == true &&
				cut2 == true)
			{
				triList.RemoveRange(tri * 3, 3);
			}
		}
		return triList.ToArray();
	}
	void ClothingUpdate()
	{
		Destroy(clothChild);
		bool isChild = false;
		bankMesh = new CombineInstance[clothingReference.Length];
		// On the first rebuild the flag array is still null, so this does nothing; the array is
		// allocated below when the clothing object is created.
		PopulateCutArray(cutVertexCharacter, false);
		if (!isInitDone)
		{
			isInitDone = true;
			backupTriangles = GetComponent<SkinnedMeshRenderer>().sharedMesh.triangles;
		}
		if (clothingReference.Length > 0)
		{
			ushort meshCounter = 0;
			// Maps each character bone name to its index; a duplicate name makes Dictionary.Add
			// throw.
			Dictionary<string, int> bones = new Dictionary<string, int>();
			Transform[] bonesList = GetComponent<SkinnedMeshRenderer>().bones;
			for (int i = 0; i < bonesList.Length; i++)
			{
				bones.Add(bonesList[i].name, i);
			}
			for (int j = 0; j < clothingReference.Length; j++)
			{
				if (clothingReference[j])
				{
					GameObject go;
					go = clothingReference[j];
					// The clothing object is created on the first non-null reference, so when
					// every slot is empty no object is made.
					if (!isChild)
					{
						isChild = true;
						clothChild = new GameObject();
						clothChild.name = "__" + name + "_clothing";
						clothChild.transform.parent = transform.parent;
						SkinnedMeshRenderer renderer = clothChild.AddComponent<SkinnedMeshRenderer>();
						RenderSafe(renderer);
						clothChildSkinnedMesh = clothChild.GetComponent<SkinnedMeshRenderer>();
						clothChildSkinnedMesh.bones = GetComponent<SkinnedMeshRenderer>().bones;
						clothChildSkinnedMesh.quality = SkinQuality.Bone4;
						cutVertexCharacter = new bool[GetComponent<SkinnedMeshRenderer>().sharedMesh.vertexCount];
						if (clothingAtlasMaterial)
						{
							clothChild.GetComponent<Renderer>().material = clothingAtlasMaterial;
						}
						else
						{
							Debug.Log("No clothing material found in " + name + ", clothes will be pink");
						}
					}
					Texture2D readableMap = null;
					if (go.GetComponent<EffectsCloth>() != null)
					{
						if (go.GetComponent<EffectsCloth>().indicesSubtractMap != null)
						{
							readableMap = (Texture2D)go.GetComponent<EffectsCloth>().indicesSubtractMap;
							var uvs = GetComponent<SkinnedMeshRenderer>().sharedMesh.uv;
							// Flags from several pieces accumulate: a vertex stays cut if any
							// piece's map marks it.
							for (int q = 0; q < cutVertexCharacter.Length; q++)
							{
								var uv = readableMap.GetPixelBilinear(uvs[q].x, uvs[q].y);
								if (uv.a < 1)
								{
									cutVertexCharacter[q] = true;
								}
							}
						}
						else
						{
							Debug.LogWarning("No Texture was found in EffectsCloth-component for " + go.name + ", unable to gain optimization.");
						}
					}
					else
					{
						Debug.LogWarning("No EffectsCloth-component was found in root of " + go.name + ", unable to gain optimization.");
					}
					if (go.transform.childCount > 0)
					{
						SkinnedMeshRenderer renderer = new SkinnedMeshRenderer();
						byte physicalChildCounter = 0;
						for (int i2 = 0; i2 < go.transform.childCount; i2++)
						{
							if (go.transform.GetChild(i2).GetComponent<SkinnedMeshRenderer>()  &&  go.transform.GetChild(i2).GetComponent<SkinnedMeshRenderer>().sharedMesh)
							{
								renderer = go.transform.GetChild(i2).GetComponent<SkinnedMeshRenderer>();
								physicalChildCounter++;
							}
						}
						// A piece is used only when exactly one direct child has a
						// SkinnedMeshRenderer with a mesh; zero or several such children skip it.
						if (physicalChildCounter == 1)
						{
							Vector3[] verts = renderer.sharedMesh.vertices;
							int[] tris = renderer.sharedMesh.triangles;
							Vector2[] uvs = renderer.sharedMesh.uv;
							Vector3[] norms = renderer.sharedMesh.normals;
							BoneWeight[] weights = renderer.sharedMesh.boneWeights;
							Matrix4x4[] bindposes = GetComponent<SkinnedMeshRenderer>().sharedMesh.bindposes;
							string message = string.Empty;
							// Each vertex's four bone indices are remapped by bone name from the
							// piece's bone order to the character's, so the merged mesh skins with
							// the character's bones. A bone name the character lacks throws
							// KeyNotFoundException.
							for (int k = 0; k < weights.Length; k++)
							{
								var bone0 = renderer.bones[weights[k].boneIndex0].name;
								var bone1 = renderer.bones[weights[k].boneIndex1].name;
								var bone2 = renderer.bones[weights[k].boneIndex2].name;
								var bone3 = renderer.bones[weights[k].boneIndex3].name;
								weights[k].boneIndex0 = bones[bone0];
								weights[k].boneIndex1 = bones[bone1];
								weights[k].boneIndex2 = bones[bone2];
								weights[k].boneIndex3 = bones[bone3];
							}
							if (message.Length > 0)
							{
								message = string.Format("BoneIndexing issue(s):\n{0}", message);
								message += "\nReflection: Was the jointnames altered at some point?\n\n";
								Debug.LogWarning(message);
							}
							var eff = go.GetComponent<EffectsCloth>();
							// UVs are moved into cell (atlasX, atlasY) of a clothingAtlasSide
							// grid, with atlasY counted from the top. For example, with side 4,
							// atlasX 2 and atlasY 1, the offset is (1,3) and the scale 0.25, so UV
							// (0.5,0.5) becomes (0.375,0.875).
							var atlasOffset = new Vector2(eff.atlasX - 1, clothingAtlasSide - eff.atlasY);
							var atlasMultiply = 1f / (float)clothingAtlasSide;
							for (int k = 0; k < uvs.Length; k++)
							{
								uvs[k] = (uvs[k] + atlasOffset) * atlasMultiply;
							}
							Mesh ourmesh = new Mesh();
							ourmesh.vertices = verts;
							ourmesh.triangles = tris;
							ourmesh.uv = uvs;
							ourmesh.normals = norms;
							ourmesh.bindposes = bindposes;
							ourmesh.boneWeights = weights;
							// meshCounter counts only the pieces that were used, so bankMesh may
							// end with empty slots; these are trimmed off below before combining.
							bankMesh[meshCounter].mesh = ourmesh;
							bankMesh[meshCounter].transform = Matrix4x4.identity;
							meshCounter++;
							continue;
						}
						else
						{
							Debug.Log("To many children with skin in " + go.name + ", skipping piece");
							continue;
						}
					}
					Debug.Log("Clothing feature requires a/the skinned mesh to be inside a child, skipping " + go.name);
				}
			}
			if (meshCounter > 0)
			{
				CombineInstance[] list = new CombineInstance[meshCounter];
				for (int j = 0; j < meshCounter; j++)
				{
					list[j] = bankMesh[j];
				}
				clothChildSkinnedMesh.sharedMesh = new Mesh();
				clothChildSkinnedMesh.sharedMesh.name = "clothes";
				clothChildSkinnedMesh.sharedMesh.CombineMeshes(list);
				// Above 65536 vertices, 16-bit indices can no longer address the mesh.
				if (clothChildSkinnedMesh.sharedMesh.vertexCount > 65536)
				{
					Debug.Log("<UInt16>::max() --> To many vertices in [" + clothChild.name + "], use less clothes");
				}
				clothChildSkinnedMesh.sharedMesh.bindposes = GetComponent<SkinnedMeshRenderer>().sharedMesh.bindposes;
				int boneCount = clothChildSkinnedMesh.sharedMesh.bindposes.Length;
				BoneWeight[] weights = clothChildSkinnedMesh.sharedMesh.boneWeights;
				for (int k = 0; k < weights.Length; k++)
				{
					// Indices are reduced modulo the bindpose count, so none exceeds the
					// character's bindposes.
					weights[k].boneIndex0 = weights[k].boneIndex0 % boneCount;
					weights[k].boneIndex1 = weights[k].boneIndex1 % boneCount;
					weights[k].boneIndex2 = weights[k].boneIndex2 % boneCount;
					weights[k].boneIndex3 = weights[k].boneIndex3 % boneCount;
				}
				clothChildSkinnedMesh.sharedMesh.boneWeights = weights;
			}
			// These run even when no piece was merged, so the character is re-cut and the fur's
			// green coverage channel is refreshed from the new flags.
			IndiceOptimizeCharacter();
			FurUpdate();
		}
	}
	void RenderSafe(Renderer rend)
	{
		rend.shadowCastingMode = ShadowCastingMode.Off;
		rend.reflectionProbeUsage = ReflectionProbeUsage.Off;
		rend.receiveShadows = false;
		rend.lightProbeUsage = LightProbeUsage.Off;
		// Uses the layer last stored by FurUpdate.
		rend.gameObject.layer = layer;
	}
	void FurCheck()
	{
		// isMeshInit stops the fur from rebuilding every frame; it is reset only when the fur is
		// switched off.
		if (isFurActive && !isMeshInit && GetComponent<SkinnedMeshRenderer>() != null)
		{
			FurUpdate();
		}
		if (!isFurActive && furChild)
		{
			Destroy(furChild);
			isMeshInit = false;
		}
	}
	void FurUpdate()
	{
		Destroy(furChild);
		isMeshInit = true;
		layer = transform.gameObject.layer;
		string newName = "__" + name + "_fur";
		furChild = new GameObject(newName);
		furChild.transform.parent = transform.parent;
		SkinnedMeshRenderer renderer = furChild.AddComponent<SkinnedMeshRenderer>();
		renderer.material = shellsMaterial;
		renderer.material.renderQueue = renderQueue;
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		renderer.bones = skinnedMeshRenderer.bones;
		// The character's own renderer also gets shadows and probes switched off.
		RenderSafe(GetComponent<Renderer>());
		RenderSafe(furChild.GetComponent<Renderer>());
		CombineInstance[] combineInstances = new CombineInstance[shellsAmount];
		if (shellsAmount > 0)
		{
			Mesh baseMesh = skinnedMeshRenderer.sharedMesh;
			int vertCount = baseMesh.vertexCount;
			Vector2[] uvs = baseMesh.uv;
			Matrix4x4[] bindPoses = baseMesh.bindposes;
			Color[] colors = new Color[vertCount];
			// Without a vertex map the colours stay at their default of zero, so blue is 0
			// everywhere and every fur triangle is removed below.
			if (!vertexMap)
			{
				Debug.LogWarning("No vertex map found " + name + "\n");
			}
			else
			{
				for (int v = 0; v < vertCount; v++)
				{
					Color pixel = vertexMap.GetPixelBilinear(uvs[v].x, uvs[v].y);
					// Green encodes clothing coverage: 0 where a vertex is cut, 1 otherwise. Red
					// and blue come from the map, and alpha is overwritten per shell.
					if (cutVertexCharacter != null)
					{
						if (cutVertexCharacter[v] == true)
						{
							pixel.g = 0;
						}
						else
						{
							pixel.g = 1;
						}
					}
					else
					{
						pixel.g = 1;
					}
					colors[v] = pixel;
				}
			}
			// Each shell is a copy of the base mesh whose vertex alpha gives its layer. With
			// shellsAmount 5, the alphas are 0.2, 0.4, 0.6, 0.8 and 1.0.
			for (int i = 0; i < shellsAmount; i++)
			{
				Mesh shell = Instantiate(baseMesh);
				float multiplier = 1f / shellsAmount;
				float offset = (i + 1) * multiplier;
				for (int j = 0; j < vertCount; j++)
				{
					colors[j].a = offset;
				}
				shell.colors = colors;
				combineInstances[i].mesh = shell;
				combineInstances[i].transform = Matrix4x4.identity;
			}
			furMesh = new Mesh();
			furMesh.name = newName;
			furMesh.CombineMeshes(combineInstances);
			furMesh.bindposes = bindPoses;
			BoneWeight[] weights = furMesh.boneWeights;
			// Combining stacks copies of the same skin; the modulo keeps every bone index below
			// the bindpose count.
			for (int i = 0; i < weights.Length; i++)
			{
				weights[i].boneIndex0 = weights[i].boneIndex0 % bindPoses.Length;
				weights[i].boneIndex1 = weights[i].boneIndex1 % bindPoses.Length;
				weights[i].boneIndex2 = weights[i].boneIndex2 % bindPoses.Length;
				weights[i].boneIndex3 = weights[i].boneIndex3 % bindPoses.Length;
			}
			furMesh.boneWeights = weights;
			renderer.sharedMesh = furMesh;
			renderer.quality = SkinQuality.Bone4;
			if (skinnedMeshRenderer.bones.Length != bindPoses.Length)
			{
				Debug.Log("bones vs bindposes missmatch --> Expose all bones.");
			}
			// vertCount times shellsAmount is the combined vertex count; for example, 15000
			// vertices with 5 shells gives 75000.
			if (vertCount * shellsAmount > 65536)
			{
				Debug.Log("<UInt16>::max() --> To many vertices in [" + newName + "], lower shell amount.");
			}
		}
		Color[] meshcolors = furMesh.colors;
		int[] trisOld = furMesh.triangles;
		List<int> listMeshTris = new List<int>(trisOld.Length);
		var tris = trisOld.Length / 3;
		for (int v = 0; v < tris; v++)
		{
			var index = v * 3;
			var b0 = meshcolors[trisOld[index + 0]];
			var b1 = meshcolors[trisOld[index + 1]];
			var b2 = meshcolors[trisOld[index + 2]];
			// A fur triangle is kept only when all three vertices have a non-zero blue channel, so
			// the map's blue channel marks where fur grows.
			if (b0.b != 0)
			{
				if (b1.b != 0)
				{
					if (b2.b != 0)
					{
						listMeshTris.Add(trisOld[index + 0]);
						listMeshTris.Add(trisOld[index + 1]);
						listMeshTris.Add(trisOld[index + 2]);
					}
				}
			}
		}
		furMesh.triangles = listMeshTris.ToArray();

	}
	void Update()
	{
		// Clothing is checked first so that a fur rebuild it triggers uses the fresh cut flags.
		ClothingCheck();
		FurCheck();
	}
}
