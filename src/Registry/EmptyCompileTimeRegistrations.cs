/*
 * Compile-time registrations that never answer: every lookup sets the source to null and returns
 * false.
 */
using System;
using Core.Container.Registration.ServiceSource;

namespace Core.Container.Registry
{
    public class EmptyCompileTimeRegistrations : ICompileTimeRegistrations
    {
        public bool TryGetServiceSource(Type serviceType, out IServiceSource serviceSource)
        {
            serviceSource = null;
            return false;
        }
    }
}
