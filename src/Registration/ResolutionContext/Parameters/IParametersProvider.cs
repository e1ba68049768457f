/*
 * Supplies a value for a parameter type when it holds one.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public interface IParametersProvider
    {
        bool TryResolveParameter(Type parameterType, out object parameter);
    }
}
