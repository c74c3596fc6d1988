// Stands in for the Windows Core Audio API (mmdeviceapi.h, endpointvolume.h): IMMDeviceEnumerator hands out the default
// audio endpoint of a data flow, and its IAudioEndpointVolume mutes it. There is no Windows audio device here: the one
// render endpoint, the speakers, is plain state whose mute a host reads and sets (MMDevice.Speakers.AudioEndpointVolume.Mute).
namespace WindowsCoreAudio
{
	/// <summary>The direction of an endpoint's audio (EDataFlow).</summary>
	public enum EDataFlow
	{
		eRender = 0,
		eCapture = 1
	}

	/// <summary>The role a default endpoint plays (ERole).</summary>
	public enum ERole
	{
		eConsole = 0,
		eMultimedia = 1,
		eCommunications = 2
	}

	/// <summary>Finds the system's audio endpoints (IMMDeviceEnumerator).</summary>
	public sealed class MMDeviceEnumerator
	{
		/// <summary>The default endpoint for the data flow: the speakers for rendering (for every role); there is no capture device.</summary>
		public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
		{
			return dataFlow == EDataFlow.eRender ? MMDevice.Speakers : null;
		}
	}

	/// <summary>An audio endpoint device (IMMDevice).</summary>
	public sealed class MMDevice
	{
		public static readonly MMDevice Speakers = new MMDevice();

		private MMDevice()
		{
		}

		/// <summary>The endpoint's volume control (IAudioEndpointVolume, as IMMDevice::Activate gives it).</summary>
		public AudioEndpointVolume AudioEndpointVolume { get; } = new AudioEndpointVolume();
	}

	/// <summary>The volume control of an endpoint (IAudioEndpointVolume): its mute state.</summary>
	public sealed class AudioEndpointVolume
	{
		/// <summary>GetMute / SetMute.</summary>
		public bool Mute { get; set; }
	}
}
