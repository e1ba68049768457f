/*
 * Keeps the created instances of one scope in a dictionary keyed by InstanceKey, and disposes
 * those the scope owns. GetOrCreateInstance returns the kept instance for a key or creates it
 * through CreateInstance, which raises the will-create event, runs the factory, wraps any failure
 * and raises the did-create event.
 */
using System;
using System.Collections.Generic;
using Core.Container.Attributes;
using Core.Container.Creation;
using Core.Container.Events;
using Core.Container.Extensions;
using Core.Container.Registration;

namespace Core.Container.Storage
{
    /// <summary>
    /// Holds the single and per-lifetime-scope instances of one scope; per-dependency instances are
    /// created here but never kept.
    /// </summary>
    public class LifetimeScopedInstanceStorage : IDisposable
    {
        private readonly LifetimeScopeKind _lifetimeScopeKind;
        private readonly IInstanceEventsMediator _instanceEventsMediator;
        private readonly Dictionary<InstanceKey, object> _instances;

        public LifetimeScopedInstanceStorage(
            LifetimeScopeKind lifetimeScopeKind,
            int ownedSingleInstanceCount,
            int notOwnedSingleInstanceCount,
            int ownedLifetimeScopeInstanceCount,
            int notOwnedLifetimeScopeInstanceCount,
            IInstanceEventsMediator instanceEventsMediator)
        {
            _lifetimeScopeKind = lifetimeScopeKind;
            _instanceEventsMediator = instanceEventsMediator;
            // Sizes the dictionary up front to the four counts added together; for example 2 + 1 +
            // 3 + 0 gives room for 6 kept instances.
            _instances = new Dictionary<InstanceKey, object>(
                ownedSingleInstanceCount +
                notOwnedSingleInstanceCount +
                ownedLifetimeScopeInstanceCount +
                notOwnedLifetimeScopeInstanceCount);
        }

        public object GetOrCreateInstance(
            InstanceKey instanceKey,
            IDependencyFactory dependencyFactory,
            IComponentContext componentContext)
        {
            // Per-dependency instances bypass the dictionary, so every call makes a new one and
            // Dispose never sees it.
            if (instanceKey.InstanceKind == InstanceKind.PerDependency)
            {
                return CreateInstance(instanceKey, dependencyFactory, componentContext);
            }

            if (!_instances.TryGetValue(instanceKey, out var instance))
            {
                instance = CreateInstance(instanceKey, dependencyFactory, componentContext);
                // Stored only after creation succeeds; a factory that throws leaves no entry, so
                // the next call tries again.
                _instances.Add(instanceKey, instance);
            }

            return instance;
        }

        /// <summary>
        /// Disposes the kept instances owned by the lifetime scope; externally owned ones are left
        /// to their owner.
        /// </summary>
        public void Dispose()
        {
            foreach (var instance in _instances)
            {
                // Instances not owned by the lifetime scope are skipped here, though they still
                // leave the dictionary when it is cleared below.
                if (instance.Key.Owned == Owned.ByLifetimeScope)
                {
                    instance.Value.DisposeIfDisposable();
                }
            }

            // Clearing means a second Dispose call finds nothing to dispose.
            _instances.Clear();
        }

        private object CreateInstance(
            InstanceKey instanceKey,
            IDependencyFactory dependencyFactory,
            IComponentContext componentContext)
        {
            // Raised before the factory runs, so when a factory resolves its own dependencies,
            // their event pairs nest inside this one's will and did events.
            _instanceEventsMediator.RaiseWillCreateInstance(new EventArgs.WillCreateInstanceEventArgs(
                instanceKey.Type,
                instanceKey.FeatureKey,
                instanceKey.InstanceKind,
                _lifetimeScopeKind));

            object instance;
            try
            {
                instance = dependencyFactory.Create(componentContext);
            }
            catch (Exception exception)
            {
                // Any factory exception is wrapped with the type's full name and the original as
                // inner exception; the did-create event is then not raised.
                throw new RuntimeContainerException("Can not create: " + instanceKey.Type.FullName, exception);
            }

            _instanceEventsMediator.RaiseDidCreateInstance(instanceKey.Type);
            return instance;
        }
    }
}
