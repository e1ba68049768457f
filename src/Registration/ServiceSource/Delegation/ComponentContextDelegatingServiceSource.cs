/*
 * Service source that forwards each resolution to another component context for a fixed service
 * type, without using the resolution context it is given; ContainerBuilder.Delegate installs it.
 */
using System;

namespace Core.Container.Registration.ServiceSource.Delegation
{
    public class ComponentContextDelegatingServiceSource : IServiceSource
    {
        public ComponentContextDelegatingServiceSource(IComponentContext innerComponentContext, Type serviceType)
        {
            _innerComponentContext = innerComponentContext;
            _serviceType = serviceType;
        }

        public object Resolve(ResolutionContext.IResolutionContext resolutionContext)
        {
            return _innerComponentContext.Resolve(_serviceType);
        }

        private readonly IComponentContext _innerComponentContext;
        private readonly Type _serviceType;
    }
}
