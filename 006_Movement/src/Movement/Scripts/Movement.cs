using System;

namespace Movement
{
	public static class MovementVersion
	{
		// Example update to 0.0.8                       major version
		//                                               |  minor version
		//                                               |  |  patch version
		//                                               v  v  v
		//                                               VV.VV.VV
		public const string VersionString = "0.7.1";
		public const string DLLVersionString = "0.0.0";
		public static readonly Version Version = new Version(VersionString);
	}
}
