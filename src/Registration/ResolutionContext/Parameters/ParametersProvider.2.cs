using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ParametersProvider<TParameter1, TParameter2> : IParametersProvider
    {
        private readonly TParameter1 _parameter1;
        private readonly TParameter2 _parameter2;

        public ParametersProvider(TParameter1 parameter1, TParameter2 parameter2)
        {
            _parameter1 = parameter1;
            _parameter2 = parameter2;
        }

        /// <summary>
        /// Checked in order, so when both type arguments are equal the first value always wins.
        /// </summary>
        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            if (parameterType == typeof(TParameter1))
            {
                parameter = _parameter1;
                return true;
            }

            if (parameterType == typeof(TParameter2))
            {
                parameter = _parameter2;
                return true;
            }

            parameter = null;
            return false;
        }
    }
}
