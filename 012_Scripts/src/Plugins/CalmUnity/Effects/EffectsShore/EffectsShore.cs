/*
 * Builds a flat foam strip mesh along a closed loop of shore points. ShoreInner offsets each point
 * sideways by foamWidth to get a matching inner point, ShoreConstruct joins each outer/inner pair
 * to the next pair as a quad, and ShoreCreate wraps this in a child object named __shore with an
 * unshadowed renderer. Start builds the strip once. ShoreUpdate later rewrites only the vertex
 * positions from point and pointInner, and ShoreCheck rebuilds everything when the point count
 * changes.
 */
using UnityEngine;

public class EffectsShore : MonoBehaviour {

	public Material materialReference;
	public float foamWidth;

	[HideInInspector]
	public Vector3[] pointInner;
	public Vector3[] point;
	GameObject shoreObject;
	Mesh shoreMesh;
	/// <summary>
	/// Starts at -1 so the first ShoreCheck sees a change for any array, even an empty one.
	/// </summary>
	int pointLengthLast = -1;

	// SHORE FUNCTIONS ****************************************************

	void ShoreCheck() {
		if(point.Length != pointLengthLast) {
			pointLengthLast = point.Length;
			ShoreCreate();
		}
	}

	void ShoreCreate() {
		// Removes the previous strip object so a rebuild does not leave two strips under this
		// transform.
		Destroy(shoreObject);
		shoreObject = new GameObject();
		shoreObject.transform.parent = transform;
		shoreObject.name = "__shore";
		shoreObject.AddComponent<MeshFilter>();
		shoreObject.GetComponent<MeshFilter>().mesh = new Mesh();
		shoreMesh = shoreObject.GetComponent<MeshFilter>().mesh;
		shoreMesh.name = "mesh";
		// Inner points must exist before ShoreConstruct, which reads pointInner for every point.
		ShoreInner();
		ShoreConstruct(shoreMesh);
		shoreObject.AddComponent<MeshRenderer>();
		Renderer r = shoreObject.GetComponent<Renderer>();
		r.material = materialReference;
		r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		r.receiveShadows = false;
		r.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
	}
		
	void ShoreConstruct(Mesh mesh) {

		// Four unshared vertices per segment let each quad carry its own 0..1 UV corners; the last
		// segment closes the loop back to point 0.
		Vector3[] vertices = new Vector3[point.Length * 4];
		int[] triangles = new int[vertices.Length * 3];
		Vector2[] uv = new Vector2[vertices.Length];

		for(int i = 0; i < point.Length; i++) {
			if(i < point.Length - 1) {
				vertices[(i * 4)] = point[i];
				vertices[(i * 4)+1] = pointInner[i];
				vertices[(i * 4)+2] = point[(i+1)];
				vertices[(i * 4)+3] = pointInner[(i+1)];
			} else {
				vertices[(i * 4)] = point[i];
				vertices[(i * 4)+1] = pointInner[i];
				vertices[(i * 4)+2] = point[0];
				vertices[(i * 4)+3] = pointInner[0];
			}
			// u runs from 0 at the segment start to 1 at its end; v is 0 on the outer edge and
			// 0.98 on the inner edge.
			uv[(i * 4)].x = 0;
			uv[(i * 4)].y = 0;
			uv[(i * 4)+1].x = 0;
			uv[(i * 4)+1].y = 0.98f;
			uv[(i * 4)+2].x = 1;
			uv[(i * 4)+2].y = 0;
			uv[(i * 4)+3].x = 1;
			uv[(i * 4)+3].y = 0.98f;
		}

		for(int i = 0; i < point.Length; i++) {
			// Two triangles per quad: (outer i, inner i, outer i+1) and (outer i+1, inner i, inner
			// i+1); for i = 2 that is vertices 8, 9, 10 and 10, 9, 11.
			triangles[(i * 6)] = (i * 4);
			triangles[(i * 6)+1] = (i * 4)+1;
			triangles[(i * 6)+2] = (i * 4)+2;
			triangles[((i * 6)+3)] = (i * 4)+2;
			triangles[((i * 6)+4)] = (i * 4)+1;
			triangles[((i * 6)+5)] = (i * 4)+3;
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;

	}
	
	public void ShoreUpdate() {
		
		// Does nothing until ShoreCreate has made the mesh.
		if(shoreMesh) {
			Vector3[] vertices = new Vector3[point.Length * 4];

			for(int i = 0; i < point.Length; i++) {
				if(i < point.Length - 1) {
					vertices[(i * 4)] = point[i];
					vertices[(i * 4)+1] = pointInner[i];
					vertices[(i * 4)+2] = point[(i+1)];
					vertices[(i * 4)+3] = pointInner[(i+1)];
				} else {
					vertices[(i * 4)] = point[i];
					vertices[(i * 4)+1] = pointInner[i];
					vertices[(i * 4)+2] = point[0];
					vertices[(i * 4)+3] = pointInner[0];
				}
			}

			// Triangles and UVs stay as ShoreConstruct built them, so this assumes point still has
			// the length the mesh was built with.
			shoreMesh.vertices = vertices;
		}
		
	}

	/// <summary>
	/// For each point, a is the next point and b is the previous one, wrapping at both ends of the
	/// loop. Their directions are measured in whole degrees in the x/z plane, and their bisector is
	/// taken. The inner point is placed foamWidth along that bisector at the same height.
	/// </summary>
	public void ShoreInner() {
		if(point.Length > 2) {
			pointInner = new Vector3[point.Length];
			for(int i = 0; i < point.Length; i++) {

				Vector3 a, b;

				if(i == 0) {
					a = point[(i + 1)];
					b = point[point.Length - 1];
				} else if (i == point.Length - 1) {
					a = point[0];
					b = point[i - 1];
				} else {
					a = point[(i + 1)];
					b = point[(i - 1)];
				}

				// Atan2 of (dz, -dx) in degrees (57.29578 per radian), plus 180, rounded and
				// wrapped, gives the direction to the neighbour in 0..359.
				float angle = Mathf.Round(Mathf.Atan2(a.z - point[i].z, point[i].x - a.x) * 57.29578f + 180f ) % 360;
				float angle2 = Mathf.Round(Mathf.Atan2(b.z - point[i].z, point[i].x - b.x) * 57.29578f + 180f ) % 360;

				// Mean of the two directions, turned by 180 degrees when angle is below angle2;
				// for example, angle 90 and angle2 270 give 180, then 360.
				float diffAngle = angle2 + (angle - angle2) * 0.5f;
				if(angle < angle2) {
					diffAngle = diffAngle + 180;
				}

				diffAngle = diffAngle * Mathf.Deg2Rad;

				// Adding the cosine to x and subtracting the sine from z matches the sign flips in
				// the Atan2 calls, so an angle taken toward a neighbour moves the point toward
				// that neighbour.
				pointInner[i].x = point[i].x + Mathf.Cos(diffAngle) * foamWidth;
				pointInner[i].y = point[i].y;
				pointInner[i].z = point[i].z - Mathf.Sin(diffAngle) * foamWidth;
			}

		} else {
			// With fewer than three points pointInner is left unchanged.
			Debug.Log("Can't make inner points, need a minimum of 3 points\n");
		}
	}

	// UNITY ****************************************************

	void Start () {
		ShoreCreate();
	}

	void Update () {
	
	}

}
