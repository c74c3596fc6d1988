/*
 * Two script actions that mute or unmute the default output device through VolumeManager and
 * finish at once. On unsupported platforms the call does nothing, and the action still completes.
 */
using CytaZa;

namespace VolumeControl.CytaZa
{
	[ScriptNode("Actions/VolumeControl/VolumeControl Mute System Sounds", "Mutes all system sounds.", OldClassFullName = "VolumeControl.VolumeControlCallMuteSound")]
	internal sealed class VolumeControlCallMuteSystemSounds : ScriptAction
	{
		protected override void OnExecuted()
		{
			VolumeManager.MuteSystemSounds();
			SetAsDone();
		}
	}

	[ScriptNode("Actions/VolumeControl/VolumeControl Unmute System Sounds", "Unmutes all system sounds.", OldClassFullName = "VolumeControl.VolumeControlCallUnmuteSound")]
	internal sealed class VolumeControlCallUnmuteSystemSounds : ScriptAction
	{
		protected override void OnExecuted()
		{
			VolumeManager.UnmuteSystemSounds();
			SetAsDone();
		}
	}
}
