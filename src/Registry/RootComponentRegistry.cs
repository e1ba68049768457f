/*
 * Looks services up first in the registrations dictionary given at construction, and asks the
 * compile-time registrations only when that dictionary has no entry for the type.
 */
using System;
using System.Collections.Generic;
using Core.Container.Registration.ServiceSource;

namespace Core.Container.Registry
{
    /// <summary>
    /// The registrations shared by the root and all its scopes. A type registered several times
    /// resolves to its latest registration.
    /// </summary>
    public class RootComponentRegistry
    {
        private readonly Dictionary<Type, List<IServiceSource>> _registrations;
        private readonly ICompileTimeRegistrations _compileTimeRegistrations;

        public RootComponentRegistry(
            Dictionary<Type, List<IServiceSource>> registrations,
            ICompileTimeRegistrations compileTimeRegistrations)
        {
            _registrations = registrations;
            _compileTimeRegistrations = compileTimeRegistrations;
        }

        public bool TryGetServiceSource(Type serviceType, out IServiceSource serviceSource)
        {
            if (_registrations.TryGetValue(serviceType, out var serviceSources))
            {
                // Takes the last element, so each list in the dictionary must hold at least one
                // source.
                serviceSource = serviceSources[serviceSources.Count - 1];
                return true;
            }

            return _compileTimeRegistrations.TryGetServiceSource(serviceType, out serviceSource);
        }

        /// <summary>
        /// Lists every own registration in order; compile-time registrations are not consulted
        /// here.
        /// </summary>
        public bool TryGetServiceSources(Type serviceType, out List<IServiceSource> serviceSources) =>
            _registrations.TryGetValue(serviceType, out serviceSources);
    }
}
