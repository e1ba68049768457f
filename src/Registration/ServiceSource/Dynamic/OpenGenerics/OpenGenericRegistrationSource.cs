using System;
using System.Collections.Generic;
using Core.Container.Attributes;
using Core.Container.Creation;

namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics
{
    /// <summary>
    /// Closes the open generic type with the type arguments of the requested service. One source is
    /// kept per closed type, so a single instance is shared by every service type it is registered as.
    /// </summary>
    public class OpenGenericRegistrationSource : IDynamicRegistrationSource
    {
        private readonly Type _openGenericType;
        private readonly InstanceKind _instanceKind;
        private readonly Owned _owned;
        private readonly Dictionary<Type, IServiceSource> _closedServiceSources = new Dictionary<Type, IServiceSource>();

        public OpenGenericRegistrationSource(Type openGenericType, InstanceKind instanceKind, Owned owned)
        {
            _openGenericType = openGenericType;
            _instanceKind = instanceKind;
            _owned = owned;
        }

        public bool TryFindServiceSource(
            ResolutionContext.IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource)
        {
            var closedType = _openGenericType.MakeGenericType(serviceType.GetGenericArguments());
            if (!_closedServiceSources.TryGetValue(closedType, out serviceSource))
            {
                serviceSource = new KeyedInstanceServiceSource(
                    new InstanceKey(closedType, _instanceKind, _owned, null),
                    new ReflectionDependencyFactory(closedType));
                _closedServiceSources.Add(closedType, serviceSource);
            }

            return true;
        }
    }
}
