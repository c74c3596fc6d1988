/*
 * Puts a particle system's renderer on a named sorting layer and order once, at Start, using this
 * object's own ParticleSystem when none is assigned.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{

	public ParticleSystem ps;
	public string sortingLayerName = "Particles";
	public int sortingLayerOrder = 1;

	void Start()
	{
		if (ps == null)
			ps = GetComponent<ParticleSystem>();

		ps.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		ps.GetComponent<Renderer>().sortingOrder = sortingLayerOrder;
	}
}
