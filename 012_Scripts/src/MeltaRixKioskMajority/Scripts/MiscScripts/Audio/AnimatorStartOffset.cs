/*
 * Crossfades the animator to a named state and layer once at Start, beginning at a random
 * normalized time between offsetMin and offsetMax; an unassigned animator falls back to the first
 * one found on this object or its children.
 */
using UnityEngine;

public class AnimatorStartOffset : MonoBehaviour
{
	public Animator animator;
	public string newStateName = "idle";
	public int newStateLayer;
	public float transitionDuration;
	public float offsetMin;
	public float offsetMax = 1;

	void Start ()
	{
		if (animator == null)
			animator = GetComponentInChildren<Animator> ();
		if (animator != null)
			animator.CrossFade (newStateName, transitionDuration, newStateLayer, Random.Range(offsetMin, offsetMax));
	}
}
