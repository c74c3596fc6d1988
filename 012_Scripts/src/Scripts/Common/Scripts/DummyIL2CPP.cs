using UnityEngine;
using UnityEngine.Scripting;

[Preserve]
sealed class DummyIL2CPP
{
	/// <summary>
	/// Building the closed generic type makes IL2CPP compile code for this enum variant.
	/// </summary>
	public DummyIL2CPP()
	{
		//Important -- this should be in a class with a Preserve attribute to avoid this being removed (It died on scripting nodes that use the enum).
		new CytaZa.ScriptVariable<CustomEnums.AudioChannels>(System.String.Empty, System.String.Empty, false);
	}
}
