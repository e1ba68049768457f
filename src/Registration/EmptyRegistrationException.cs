/*
 * Thrown when no registration, dynamic source or fallback context serves a requested type.
 */
using System;

namespace Core.Container.Registration
{
    public class EmptyRegistrationException : RuntimeContainerException
    {
        public EmptyRegistrationException(Type serviceType)
            : base("No registration for: " + serviceType.FullName, null)
        {
        }
    }
}
