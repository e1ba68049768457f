/*
 * Adapts a caller-supplied delegate to IDependencyFactory: Create passes the component context to
 * the delegate and returns whatever it returns.
 */
using System;

namespace Core.Container.Creation
{
    public class DelegateDependencyFactory : IDependencyFactory
    {
        private readonly Func<IComponentContext, object> _delegateFactory;

        public DelegateDependencyFactory(Func<IComponentContext, object> delegateFactory)
        {
            _delegateFactory = delegateFactory;
        }

        public object Create(IComponentContext resolutionContext) => _delegateFactory(resolutionContext);
    }
}
