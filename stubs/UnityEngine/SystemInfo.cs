// Part of the Unity stand-in: stands in for UnityEngine.SystemInfo, the device's hardware and system.
//
// Host settings: in Unity these are read-only; here they are plain static properties that the host sets to play a device
// (EngineHost.Reset does not touch them). The defaults describe this machine's system with a desktop graphics card.
//   operatingSystem, processorCount, processorFrequency (MHz), systemMemorySize (MB), graphicsDeviceName, graphicsDeviceType,
//   graphicsDeviceVendor, graphicsDeviceVersion, graphicsMemorySize (MB), graphicsMultiThreaded,
//   SupportedTextureFormats (the formats SupportsTextureFormat answers true for).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public static partial class SystemInfo
	{
		public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
		public static int processorCount { get; set; } = Environment.ProcessorCount;
		public static int processorFrequency { get; set; } = 2400;
		public static int systemMemorySize { get; set; } = 8192;
		public static string graphicsDeviceName { get; set; } = "Stand-in GPU";
		public static GraphicsDeviceType graphicsDeviceType { get; set; } = GraphicsDeviceType.OpenGLCore;
		public static string graphicsDeviceVendor { get; set; } = "Stand-in";
		public static string graphicsDeviceVersion { get; set; } = "OpenGL 4.5";
		public static int graphicsMemorySize { get; set; } = 2048;
		public static bool graphicsMultiThreaded { get; set; } = true;

		public static readonly HashSet<TextureFormat> SupportedTextureFormats = new HashSet<TextureFormat>
		{
			TextureFormat.Alpha8, TextureFormat.ARGB4444, TextureFormat.RGB24, TextureFormat.RGBA32, TextureFormat.ARGB32,
			TextureFormat.R16, TextureFormat.BGRA32, TextureFormat.DXT1, TextureFormat.DXT5, TextureFormat.DXT1Crunched, TextureFormat.DXT5Crunched
		};

		public static bool SupportsTextureFormat(TextureFormat format)
		{
			return SupportedTextureFormats.Contains(format);
		}
	}
}
