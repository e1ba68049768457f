using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ParametersProvider<TParameter> : IParametersProvider
    {
        private readonly TParameter _parameter;

        public ParametersProvider(TParameter parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// Matches on exact type equality, so a base type or interface of TParameter does not
        /// match.
        /// </summary>
        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            if (parameterType == typeof(TParameter))
            {
                parameter = _parameter;
                return true;
            }

            parameter = null;
            return false;
        }
    }
}
