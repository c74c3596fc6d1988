/*
 * Holds inspector data only: a texture and the atlas tile counts along each axis.
 */
using UnityEngine;

public class EffectsCloth : MonoBehaviour {
    public Texture indicesSubtractMap;
    public int atlasX = 1;
    public int atlasY = 1;
}
