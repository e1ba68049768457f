/*
 * Supplies parameters from an array of type-tagged values, used for four or more arguments. Lookup
 * is a linear scan by exact type equality, so the first holder of a matching type wins and base or
 * interface types never match.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ArrayParametersProvider : IParametersProvider
    {
        private readonly BoxedParameterHolder[] _boxedParameterHolders;

        public ArrayParametersProvider(params BoxedParameterHolder[] boxedParameterHolders)
        {
            _boxedParameterHolders = boxedParameterHolders;
        }

        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            foreach (var boxedParameterHolder in _boxedParameterHolders)
            {
                if (parameterType != boxedParameterHolder.ParameterType)
                    continue;

                parameter = boxedParameterHolder.Parameter;
                return true;
            }

            parameter = null;
            return false;
        }
    }
}
