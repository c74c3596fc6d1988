// Part of the Unity stand-in: Shader, a named shader (nothing is compiled or drawn).
using System;

namespace UnityEngine
{
	public sealed partial class Shader : Object
	{
		public Shader() { }
		public Shader(string name) { this.name = name; }
	}
}
