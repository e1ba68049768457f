/*
 * A dynamic source that builds a factory by closing a stored open factory type over the requested
 * type's type arguments. It wraps that factory in a keyed source with fixed lifetime and ownership
 * and no feature key.
 */
using System;
using Core.Container.Attributes;
using Core.Container.Creation;

namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics
{
    /// <summary>
    /// Serves a closed ServiceType through the factory type closed with the same type arguments,
    /// e.g. Lazy&lt;T&gt; through LazyServiceFactory&lt;T&gt;.
    /// </summary>
    public class BuiltInOpenGenericRegistrationSource : IDynamicRegistrationSource
    {
        private readonly Type _factoryType;
        private readonly InstanceKind _instanceKind;
        private readonly Owned _owned;

        public Type ServiceType { get; }

        public BuiltInOpenGenericRegistrationSource(Type serviceType, Type factoryType, InstanceKind instanceKind, Owned owned)
        {
            ServiceType = serviceType;
            _factoryType = factoryType;
            _instanceKind = instanceKind;
            _owned = owned;
        }

        /// <summary>
        /// It claims every type it is given, so which types reach it must be decided by the caller,
        /// for example the prototype routing by type definition.
        /// </summary>
        public bool TryFindServiceSource(
            ResolutionContext.IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource)
        {
            // For example, a factory type LazyServiceFactory<> asked for Lazy<Greeter> becomes
            // LazyServiceFactory<Greeter>. The factory type must take as many type arguments as
            // the requested type, or MakeGenericType throws ArgumentException, and that includes a
            // non-generic type with none.
            var factory = (IDependencyFactory)Activator.CreateInstance(
                _factoryType.MakeGenericType(serviceType.GetGenericArguments()));
            // Every call creates a new key. The container caches the found source per type, so
            // each closed type ends up with one key and therefore one stored instance.
            serviceSource = new KeyedInstanceServiceSource(
                new InstanceKey(serviceType, _instanceKind, _owned, null),
                factory);
            return true;
        }
    }
}
