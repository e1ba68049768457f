/*
 * Resolves services for one lifetime scope. A lookup tries the built registry first, then a cache
 * of sources found earlier. Next it asks the dynamic source and caches what that finds, and only
 * then turns to fallback contexts. A found source resolves against this container, which supplies
 * its own storage and exposes the root through RootResolutionContext. A child scope shares the
 * registry, dynamic source, events mediator, fallback list and found-source cache with its parent,
 * but gets fresh child storage and keeps the parent's root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container.Attributes;
using Core.Container.Events;
using Core.Container.Registration.ResolutionContext;
using Core.Container.Registration.ResolutionContext.Parameters;
using Core.Container.Registration.ServiceSource;
using Core.Container.Registration.ServiceSource.Dynamic;
using Core.Container.Registry;
using Core.Container.Storage;

namespace Core.Container.Registration
{
    /// <summary>
    /// A lifetime scope: the root that Build returns, or a child begun from another scope. A service
    /// is looked up in the registrations, then the dynamic sources, then the fallback contexts in
    /// the order added.
    /// </summary>
    public class Container : IContainer, IResolutionContext, IDynamicRegistrationSearchContext
    {
        private readonly RootComponentRegistry _registry;
        private readonly LifetimeScopedInstanceStorage _storage;
        private readonly IDynamicRegistrationSource _dynamicRegistrationSource;
        private readonly List<IComponentContext> _fallbackContexts;
        /// <summary>
        /// Maps a service type to the source the dynamic source found for it, so each closed type
        /// is searched only once.
        /// </summary>
        private readonly Dictionary<Type, IServiceSource> _foundServiceSources;
        /// <summary>
        /// The root scope. It is itself for the root and is passed down unchanged to every nested
        /// child.
        /// </summary>
        private readonly Container _root;

        /// <summary>
        /// This constructor makes a root scope. The storage passed in belongs to the root, and the
        /// scope stands as its own root.
        /// </summary>
        public Container(
            RootComponentRegistry registry,
            LifetimeScopedInstanceStorage storage,
            IDynamicRegistrationSource dynamicRegistrationSource,
            IInstanceEventsMediator instanceEventsMediator,
            List<IComponentContext> fallbackContexts)
        {
            _registry = registry;
            _storage = storage;
            _dynamicRegistrationSource = dynamicRegistrationSource;
            InstanceEventsMediator = instanceEventsMediator;
            _fallbackContexts = fallbackContexts;
            _foundServiceSources = new Dictionary<Type, IServiceSource>();
            _root = this;
        }

        /// <summary>
        /// A child scope gets new child storage with zero capacities, while the registry, sources,
        /// mediator and the same fallback list object come from the parent.
        /// </summary>
        private Container(Container parent)
            : this(
                parent._registry,
                new LifetimeScopedInstanceStorage(LifetimeScopeKind.Child, 0, 0, 0, 0, parent.InstanceEventsMediator),
                parent._dynamicRegistrationSource,
                parent.InstanceEventsMediator,
                parent._fallbackContexts)
        {
            // Sources found dynamically are shared, so an instance they key stays one per scope.
            _foundServiceSources = parent._foundServiceSources;
            // Because the root is copied and not set to the parent, a grandchild scope still
            // reaches the root container.
            _root = parent._root;
        }

        public IInstanceEventsMediator InstanceEventsMediator { get; }
        public IComponentContext DefaultComponentContext => this;
        public LifetimeScopedInstanceStorage InstanceStorage => _storage;
        public IResolutionContext RootResolutionContext => _root;

        public IContainer BeginLifetimeScope() => new Container(this);

        /// <summary>
        /// The found source is resolved with this scope as its context. Otherwise the first
        /// fallback context that has the service resolves it, and if none has it an
        /// EmptyRegistrationException is thrown.
        /// </summary>
        public object Resolve(Type serviceType) =>
            TryFindServiceSource(serviceType, out var serviceSource) ?
                serviceSource.Resolve(this) :
                FindFallbackContext(serviceType).Resolve(serviceType);

        /// <summary>
        /// Only the resolution context is wrapped, so the parameters reach the factories while
        /// storage and root stay this scope's.
        /// </summary>
        public object Resolve(Type serviceType, IParametersProvider parametersProvider) =>
            TryFindServiceSource(serviceType, out var serviceSource) ?
                serviceSource.Resolve(new ResolutionContextWithParameters(this, parametersProvider)) :
                FindFallbackContext(serviceType).Resolve(serviceType, parametersProvider);

        /// <summary>
        /// Every own registration in registration order; else the one source found for the type;
        /// else none.
        /// </summary>
        public object[] ResolveAll(Type serviceType)
        {
            // The registry keeps every registration of the type, so ResolveAll resolves each of
            // them, unlike Resolve, which takes a single source.
            if (_registry.TryGetServiceSources(serviceType, out var serviceSources))
            {
                return serviceSources.Select(serviceSource => serviceSource.Resolve(this)).ToArray();
            }

            // A type with no own registration yields at most one element. Fallback contexts are
            // not consulted here, so a type served only by a fallback gives an empty array.
            return TryFindServiceSource(serviceType, out var foundServiceSource) ?
                new[] { foundServiceSource.Resolve(this) } :
                new object[0];
        }

        /// <summary>
        /// Asking can change state. A source found dynamically here is cached just as it would be
        /// by Resolve.
        /// </summary>
        public bool HasService(Type serviceType) =>
            TryFindServiceSource(serviceType, out _) ||
            _fallbackContexts.Any(fallbackContext => fallbackContext.HasService(serviceType));

        /// <summary>
        /// Only this scope's storage is disposed, and scopes begun from it are disposed on their
        /// own.
        /// </summary>
        public void Dispose() => _storage.Dispose();

        private bool TryFindServiceSource(Type serviceType, out IServiceSource serviceSource)
        {
            // Registry entries win over cached dynamic ones, so an own registration is never
            // hidden by a source found earlier.
            if (_registry.TryGetServiceSource(serviceType, out serviceSource) ||
                _foundServiceSources.TryGetValue(serviceType, out serviceSource))
            {
                return true;
            }

            if (!_dynamicRegistrationSource.TryFindServiceSource(this, serviceType, out serviceSource))
            {
                return false;
            }

            // The cache was checked above and missed, so this Add cannot meet an existing key
            // unless another lookup has added the same type in between.
            _foundServiceSources.Add(serviceType, serviceSource);
            return true;
        }

        /// <summary>
        /// Fallback contexts are asked in the order they were added, and only the first that
        /// reports the service is used.
        /// </summary>
        private IComponentContext FindFallbackContext(Type serviceType) =>
            _fallbackContexts.FirstOrDefault(fallbackContext => fallbackContext.HasService(serviceType)) ??
            throw new EmptyRegistrationException(serviceType);
    }
}
