/*
 * Collects registrations before a container is built. It holds per-service-type lists of service
 * sources, open generic sources keyed by type definition, fallback contexts, and tallies of keyed
 * instances by lifetime and ownership. Builders fill it through AddServiceSource and
 * AddOpenGenericRegistrationSource. GetInstanceKey both creates a key and counts it. As a dynamic
 * source it maps a requested closed type such as IRepository<int> to its definition IRepository<>
 * and asks the source stored there.
 */
using System;
using System.Collections.Generic;
using Core.Container.Attributes;
using Core.Container.Registration;
using Core.Container.Registration.ResolutionContext;
using Core.Container.Registration.ServiceSource;
using Core.Container.Registration.ServiceSource.Dynamic;

namespace Core.Container.Build
{
    /// <summary>
    /// The registrations being collected. It is itself the first dynamic source: it answers a closed
    /// generic type with the latest source registered for its open generic type.
    /// </summary>
    public class ContainerPrototype : IContainerPrototype, IDynamicRegistrationSource
    {
        /// <summary>
        /// Keyed by generic type definition. A later registration for the same definition replaces
        /// the earlier one instead of adding to it.
        /// </summary>
        private readonly Dictionary<Type, IDynamicRegistrationSource> _openGenericRegistrationSources =
            new Dictionary<Type, IDynamicRegistrationSource>();

        public Dictionary<Type, List<IServiceSource>> Registrations { get; }
        public List<IDynamicRegistrationSource> DynamicRegistrationSources { get; }
        public List<IComponentContext> FallbackContexts { get; } = new List<IComponentContext>();
        public int OwnedSingleInstanceCount { get; private set; }
        public int NotOwnedSingleInstanceCount { get; private set; }
        public int OwnedLifetimeScopeInstanceCount { get; private set; }
        public int NotOwnedLifetimeScopeInstanceCount { get; private set; }

        /// <summary>
        /// The prototype puts itself first in the dynamic source list, so open generic
        /// registrations are tried ahead of any source added later.
        /// </summary>
        public ContainerPrototype(int initialRegistryCapacity)
        {
            Registrations = new Dictionary<Type, List<IServiceSource>>(initialRegistryCapacity);
            DynamicRegistrationSources = new List<IDynamicRegistrationSource> { this };
        }

        /// <summary>
        /// Every call returns a new key, so two registrations never share one. PerDependency keys
        /// are counted nowhere. For example, two owned Single keys and one Externally-owned
        /// PerLifetimeScope key leave OwnedSingleInstanceCount at 2 and
        /// NotOwnedLifetimeScopeInstanceCount at 1.
        /// </summary>
        public InstanceKey GetInstanceKey(Type type, InstanceKind instanceKind, Owned owned, string featureKey)
        {
            var isOwned = owned == Owned.ByLifetimeScope;
            if (instanceKind == InstanceKind.Single)
            {
                if (isOwned) OwnedSingleInstanceCount++;
                else NotOwnedSingleInstanceCount++;
            }
            else if (instanceKind == InstanceKind.PerLifetimeScope)
            {
                if (isOwned) OwnedLifetimeScopeInstanceCount++;
                else NotOwnedLifetimeScopeInstanceCount++;
            }

            return new InstanceKey(type, instanceKind, owned, featureKey);
        }

        /// <summary>
        /// Duplicates are kept. Each service type holds its sources in registration order, and a
        /// second registration of the same type is appended rather than replacing the first.
        /// </summary>
        public void AddServiceSource(Type serviceType, IServiceSource serviceSource)
        {
            if (!Registrations.TryGetValue(serviceType, out var serviceSources))
            {
                serviceSources = new List<IServiceSource>();
                Registrations.Add(serviceType, serviceSources);
            }

            serviceSources.Add(serviceSource);
        }

        public void AddOpenGenericRegistrationSource(
            Type openGenericServiceType,
            IDynamicRegistrationSource dynamicRegistrationSource)
        {
            _openGenericRegistrationSources[openGenericServiceType] = dynamicRegistrationSource;
        }

        public bool TryFindServiceSource(
            IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource)
        {
            // A non-generic type, or a generic type whose definition has no stored source, falls
            // through to the miss below.
            if (serviceType.IsGenericType &&
                _openGenericRegistrationSources.TryGetValue(serviceType.GetGenericTypeDefinition(), out var source))
            {
                return source.TryFindServiceSource(searchContext, serviceType, out serviceSource);
            }

            serviceSource = null;
            return false;
        }
    }
}
