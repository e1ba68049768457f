using System;
using Core.Container.Registration.ServiceSource;

namespace Core.Container.Registry
{
    /// <summary>
    /// Registrations a caller generated ahead of time; consulted after the container's own.
    /// </summary>
    public interface ICompileTimeRegistrations
    {
        bool TryGetServiceSource(Type serviceType, out IServiceSource serviceSource);
    }
}
