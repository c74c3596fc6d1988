/*
 * UI graphic that draws no mesh but accepts every raycast that reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastAgainstRect : Graphic
{
	public override bool Raycast(Vector2 sp, Camera eventCamera)
	{
		return true;
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
