/*
 * Exception for script errors; its constructors are internal to this assembly.
 */
using System;
using UnityEngine;

namespace CytaZa {
	public class ScriptException : Exception {
		internal ScriptException(string message) : base(message) {
		}
		internal ScriptException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
