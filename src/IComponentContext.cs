/*
 * Resolves services by type, singly, all at once or with parameters, and reports whether a type
 * can be resolved.
 */
using System;
using Core.Container.Registration.ResolutionContext.Parameters;

namespace Core.Container
{
    public interface IComponentContext
    {
        object Resolve(Type serviceType);
        object[] ResolveAll(Type serviceType);
        object Resolve(Type serviceType, IParametersProvider parametersProvider);
        bool HasService(Type serviceType);
    }
}
