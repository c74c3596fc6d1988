/*
 * Carries the failing script's GUID and text asset along with the message and cause of a compile
 * error, so handlers can tell which script failed.
 */
using System;
using UnityEngine;

namespace CytaZa {
	public class ScriptCompileException : Exception {
		private System.Guid scriptGuid;
		public System.Guid ScriptGuid {
			get {
				return scriptGuid;
			}
		}
		public TextAsset ScriptAsset {
			get {
				return scriptAsset;
			}
		}
		private TextAsset scriptAsset = null;
		public ScriptCompileException(System.Guid scriptGuid, TextAsset scriptAsset, string message, Exception innerException) : base(message, innerException) {
			this.scriptGuid = scriptGuid;
			this.scriptAsset = scriptAsset;
		}
	}
}
