// Part of the Unity stand-in: stands in for UnityEngine.Scripting.PreserveAttribute, which keeps code from being stripped.
using System;

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public partial class PreserveAttribute : Attribute
	{
	}
}
