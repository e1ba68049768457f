/*
 * The part of a container prototype that builders write to and a container is built from. It holds
 * the registration table, the dynamic sources, the fallback contexts and the tallies of keyed
 * instances by lifetime and ownership.
 */
using System;
using System.Collections.Generic;
using Core.Container.Attributes;
using Core.Container.Registration;
using Core.Container.Registration.ServiceSource;
using Core.Container.Registration.ServiceSource.Dynamic;

namespace Core.Container.Build
{
    public interface IContainerPrototype
    {
        Dictionary<Type, List<IServiceSource>> Registrations { get; }
        List<IDynamicRegistrationSource> DynamicRegistrationSources { get; }
        List<IComponentContext> FallbackContexts { get; }
        int OwnedSingleInstanceCount { get; }
        int NotOwnedSingleInstanceCount { get; }
        int OwnedLifetimeScopeInstanceCount { get; }
        int NotOwnedLifetimeScopeInstanceCount { get; }

        /// <summary>
        /// Creates an instance key and counts it in the tally for its kind and ownership.
        /// </summary>
        InstanceKey GetInstanceKey(Type type, InstanceKind instanceKind, Owned owned, string featureKey);
        void AddServiceSource(Type serviceType, IServiceSource serviceSource);
        void AddOpenGenericRegistrationSource(Type openGenericServiceType, IDynamicRegistrationSource dynamicRegistrationSource);
    }
}
