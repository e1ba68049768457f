/*
 * Wraps a component context so explicit parameters take precedence: Resolve and HasService first
 * ask the parameters provider for an exact type match and otherwise defer to the inner context.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ComponentContextWithParameters : IComponentContext
    {
        private readonly IComponentContext _innerComponentContext;
        private readonly IParametersProvider _parametersProvider;

        public ComponentContextWithParameters(IComponentContext innerComponentContext, IParametersProvider parametersProvider)
        {
            _innerComponentContext = innerComponentContext;
            _parametersProvider = parametersProvider;
        }

        public object Resolve(Type serviceType)
        {
            if (_parametersProvider.TryResolveParameter(serviceType, out var parameter))
                return parameter;

            return _innerComponentContext.Resolve(serviceType);
        }

        public object[] ResolveAll(Type serviceType)
        {
            // ResolveAll bypasses the parameters, so a supplied parameter never appears in the
            // returned array.
            return _innerComponentContext.ResolveAll(serviceType);
        }

        public object Resolve(Type serviceType, IParametersProvider parametersProvider)
        {
            if (_parametersProvider.TryResolveParameter(serviceType, out var parameter))
                return parameter;

            // This wrapper's own parameters still win; the passed provider reaches the inner
            // context only for types not supplied here.
            return _innerComponentContext.Resolve(serviceType, parametersProvider);
        }

        public bool HasService(Type serviceType)
        {
            return _parametersProvider.TryResolveParameter(serviceType, out _) || _innerComponentContext.HasService(serviceType);
        }
    }
}
