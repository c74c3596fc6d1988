/*
 * Defines an exception type carrying a message, optionally wrapping the exception that caused it.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;


namespace CytaZa
{
    public class OverthrowException : Exception
    {
        public OverthrowException(string message) : base(message) { }
        public OverthrowException(string message, Exception innerException) : base(message, innerException) { }
    }
}
