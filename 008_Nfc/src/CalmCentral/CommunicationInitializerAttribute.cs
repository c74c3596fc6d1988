using System;

namespace CalmCentral
{
    /// <summary>
    /// Marks a class whose static constructor must run when the communication system
    /// starts, so that the module registers its users and channels without being
    /// touched first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CommunicationInitializerAttribute : Attribute
    {
    }
}
