// Part of the Unity stand-in: Sprite, an image placeholder the renderers hold.
using System;

namespace UnityEngine
{
	public sealed partial class Sprite : Object
	{
	}
}
