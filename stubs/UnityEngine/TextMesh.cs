// Part of the Unity stand-in: TextMesh, a 3D text (the nodes only pass it on).
using System;

namespace UnityEngine
{
	public sealed partial class TextMesh : Component
	{
	}
}
