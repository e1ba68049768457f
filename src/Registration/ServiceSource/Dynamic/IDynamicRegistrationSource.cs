using System;

namespace Core.Container.Registration.ServiceSource.Dynamic
{
    /// <summary>
    /// Finds a source for a service type that has no registration of its own; the container keeps
    /// what it finds for that type.
    /// </summary>
    public interface IDynamicRegistrationSource
    {
        bool TryFindServiceSource(
            ResolutionContext.IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource);
    }
}
